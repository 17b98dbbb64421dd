/*
 * Lets the user pick a sex with a set of toggles; turning one on saves its 1-based position and
 * closes the panel. Hiding removes the listeners that Display adds, so repeated Displays do not
 * stack handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ApplicationManager;
using Core;

// 我的-性别-活动
public class EditSexPanel : BaseUIForm
{
    public List<Toggle> sexToggles;
    public Button BackBtn;
    public override void Display()
    {
        base.Display();
        for (int i = 0; i < sexToggles.Count; i++)
        {
            sexToggles[i].onValueChanged.AddListener(this.OnToggleValueChanged);
        }
        BackBtn.onClick.AddListener(() =>
        {
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditSexPanel);
        });
    }

    private void OnToggleValueChanged(bool isOn)
    {
        // Switch-off events are ignored, so only the toggle turning on saves. The scan keeps the
        // last toggle that is on: with the second toggle on, index is 2, and if none is on, 0 is
        // saved.
        if (isOn)
        {
            int index = 0;
            for (int i = 0; i < sexToggles.Count; i++)
            {
                if (sexToggles[i].isOn)
                {
                    index = i + 1;
                }
            }
            Singleton<LoginUserManager>.getSingleton().User.SetSex(index);
            Logic.UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.EditSexPanel);
        }
    }

    public override void Hiding()
    {
        BackBtn.onClick.RemoveAllListeners();
        for (int i = 0; i < sexToggles.Count; i++)
        {
            sexToggles[i].onValueChanged.RemoveAllListeners();
        }
        base.Hiding();
    }
}
