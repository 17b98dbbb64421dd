/*
 * Runs a trial registration form. Display wires the register and login buttons and the agreement
 * toggle, and registering is possible only while the toggle is on. Regist sends the nickname,
 * mobile and password through HttpWrapper. A "200" reply stores the returned user info and enters
 * the home page, and any other reply shows its message. Hiding clears the button listeners that
 * Display added.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using ApplicationManager;
using Logic;

namespace Logic
{
    public class TrialRegistPage : BaseUIForm
    {
        public InputField NickInput;
        public InputField MobileInput;
        public InputField PasswordInput;
        public Button RegistBtn;
        public Button LoginBtn;
        public Toggle UserAgreement;

        public override void Display()
        {
            base.Display();
            if (RegistBtn)
            {
                RegistBtn.onClick.RemoveAllListeners();
                RegistBtn.onClick.AddListener(Regist);
                // Starts disabled because the agreement toggle is reset to off below, and
                // OnAgreementToggle turns it on once the user ticks the toggle.
                RegistBtn.interactable = false;
            }
            if (LoginBtn != null)
            {
                LoginBtn.onClick.RemoveAllListeners();
                LoginBtn.onClick.AddListener(OpenLoginPage);
            }
            if (UserAgreement != null)
            {
                // Reset on every display, so the agreement must be ticked again each time the page
                // is shown; the listener is replaced rather than stacked when Display runs again.
                UserAgreement.isOn = false;
                UserAgreement.onValueChanged.RemoveAllListeners();
                UserAgreement.onValueChanged.AddListener(OnAgreementToggle);
            }
        }
        public override void Hiding()
        {
            base.Hiding();
            if (RegistBtn)
            {
                RegistBtn.onClick.RemoveAllListeners();
            }
            if (LoginBtn)
            {
                LoginBtn.onClick.RemoveAllListeners();
            }
        }
        public void Regist()
        {
            // Disabled while the request is in flight so a second tap cannot send a duplicate
            // registration; both the reply callback and the error callback turn it back on.
            RegistBtn.interactable = false;
            HttpWrapper.getSingleton().TrialRegist(NickInput.text, MobileInput.text, PasswordInput.text,
                (msg) =>
                    {
                        if (msg.code == "200")
                        {
                            LoginUserManager.getSingleton().UpdateUserInfo(msg.result);
                            LoginUserManager.getSingleton().EnterHomePage();
                        }
                        else
                        {
                            MessageManager.getSingleton().ShowMessageWindow(msg.msg);
                        }
                        RegistBtn.interactable = true;
                    },
                () =>
                {
                    RegistBtn.interactable = true;
                });
        }

        private void OnAgreementToggle(bool isOn)
        {
            RegistBtn.interactable = isOn;
        }


        private void OpenLoginPage()
        {
            UIManager.GetInstance().ShowUIForms(UIConstant.TrialLoginPage);
        }
    }
}
