/*
 * Edits the logged-in user's nickname. Init loads the current name into the field and wires Back,
 * Finish and Clear. It routes every edit through OnInputFieldValueChanged, which enables Finish
 * only for non-empty text and rewrites the field with the result of
 * CodeHelper.CheckInputNameString, capped at the field's character limit. Finish saves the field
 * text as shown.
 */
using ApplicationManager;
using Core;
using UnityEngine;
using UnityEngine.UI;

public class EditNickPanel : BaseUIForm
{
    public Button BackBtn, FinishBtn, ClearBtn;
    public InputField NickInput;

    public override void Display()
    {
        base.Display();
        this.Init();
    }

    public void Init()
    {
        NickInput.text = Singleton<LoginUserManager>.getSingleton().User.GetNickName();
        BackBtn.onClick.AddListener(() =>
        { 
            this.Hiding();
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditNickPanel);
        });
        FinishBtn.onClick.AddListener(() =>
        {
            Singleton<LoginUserManager>.getSingleton().User.SetNickName(NickInput.text);
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditNickPanel);
        });
        ClearBtn.onClick.AddListener(() =>
        {
            NickInput.text = string.Empty;
        });
        NickInput.onValueChanged.AddListener(this.OnInputFieldValueChanged);
        // Assigning the same text does not fire the listener, so it is called here to apply
        // Finish's enabled state and the sanitising to the initial value.
        OnInputFieldValueChanged(NickInput.text);
    }

    public override void Hiding()
    {
        base.Hiding();
        BackBtn.onClick.RemoveAllListeners();
        FinishBtn.onClick.RemoveAllListeners();
    }


    void OnInputFieldValueChanged(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            FinishBtn.interactable = false;
            return;
        }
        FinishBtn.interactable = true;
        // Writing the sanitised text back raises onValueChanged again only when it differs from
        // the current text, which re-enters this method with the rewritten value.
        NickInput.text = Tool.CodeHelper.CheckInputNameString(value, NickInput.characterLimit);
    }
}
