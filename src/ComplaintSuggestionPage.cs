/*
 * Collects free-text feedback, shows a live character count, and sends the text through
 * HttpWrapper.SendSuggest. Display clears the field, resets the count and wires the buttons.
 * Typing decides whether Submit is enabled. The send callback either closes the page and shows a
 * success warning, or leaves the page open and shows a failure warning. Hiding unhooks the two
 * button handlers, so the next Display does not stack duplicates.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using ApplicationManager;
using Logic;

// 设置-投诉建议主页-活动
public class ComplaintSuggestionPage : BaseUIForm
{
    public Button BackBtn,SubmitBtn;
    public InputField InputField;
    public Text currentText;
    public override void Display()
    {
        base.Display();
        InputField.text = string.Empty;
        currentText.text = "0";
        SubmitBtn.interactable = false;
        InputField.onValueChanged.AddListener(ValueChangeCheck);
        BackBtn.onClick.AddListener(()=>
        {
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SettingComplaintSuggestionPage);
        });
        SubmitBtn.onClick.AddListener(()=>
        {
            // Submit is disabled before sending so a second tap cannot send the same text again;
            // after a failure it stays disabled until the text changes.
            SubmitBtn.interactable = false;
            Singleton<HttpWrapper>.getSingleton().SendSuggest(InputField.text, msg =>
            {
                // The response code is compared as a string, so only exactly "200" counts as
                // success.
                if (msg.code == "200")
                {
                    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SettingComplaintSuggestionPage);
                    UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
                    Singleton<Notification>.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, new Logic.WarnningMessage("提交成功", Logic.WarnningType.Normal, null, true, null, null, true, null, false));
                }
                else
                {
                    UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
                    Singleton<Notification>.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, new Logic.WarnningMessage("提交失败", Logic.WarnningType.Normal, null, true, null, null, true, null, false));
                }
            });
        });
    }

    public void ValueChangeCheck(string value)
    {       
        // Shows the typed length over the field's limit; for example, five characters with a limit
        // of 200 gives "5/200".
        currentText.text = string.Format("{0}/{1}", value.Length.ToString(), InputField.characterLimit);
        if (string.IsNullOrEmpty(value))
        {
            SubmitBtn.interactable = false;
        }
        else
        {
            SubmitBtn.interactable = true;
        }

    }

    public override void Hiding()
    {
        base.Hiding();
        BackBtn.onClick.RemoveAllListeners();
        SubmitBtn.onClick.RemoveAllListeners();
    }
}
