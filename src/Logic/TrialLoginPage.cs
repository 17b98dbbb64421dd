/*
 * Runs a login form with a mobile/password login, a guest login and a link to a registration form.
 * The login button is enabled only while the agreement toggle is on. Each login button is disabled
 * during its request and re-enabled by its callbacks. A successful reply stores the returned user
 * data in LoginUserManager and enters the home page. Each method first hands off to its static
 * hotfix bridge when one is set.
 */
using ApplicationManager;
using Core;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XLua;

namespace Logic
{
    public class TrialLoginPage : BaseUIForm
    {
        public InputField MobileInput;

        public InputField PasswordInput;

        public Button LoginBtn;

        public Button GuestBtn;

        public Button hideBtn;

        public Button registBtn;

        public Toggle UserAgreement;

        private static DelegateBridge _c__Hotfix0_ctor;

        private static DelegateBridge __Hotfix0_Display;

        private static DelegateBridge __Hotfix0_Hiding;

        private static DelegateBridge __Hotfix0_Login;

        private static DelegateBridge __Hotfix0_GuestLogin;

        private static DelegateBridge __Hotfix0_SetAccount;

        private static DelegateBridge __Hotfix0_ShowRegistPage;

        private static DelegateBridge __Hotfix0_OnAgreementToggle;

        public TrialLoginPage()
        {
            DelegateBridge _c__Hotfix0_ctor = TrialLoginPage._c__Hotfix0_ctor;
            if (_c__Hotfix0_ctor != null)
            {
                _c__Hotfix0_ctor.__Gen_Delegate_Imp17(this);
            }
        }

        public override void Display()
        {
            DelegateBridge _c__Hotfix0_Display = __Hotfix0_Display;
            if (_c__Hotfix0_Display != null)
            {
                _c__Hotfix0_Display.__Gen_Delegate_Imp17(this);
                return;
            }
            base.Display();
            // Unity's bool conversion on the object is false for a missing or destroyed button.
            if (this.LoginBtn)
            {
                this.LoginBtn.onClick.RemoveAllListeners();
                this.LoginBtn.onClick.AddListener(new UnityAction(this.Login));
                // Starts disabled because the agreement toggle is reset to off below;
                // OnAgreementToggle enables it.
                this.LoginBtn.interactable = false;
            }

            if (this.GuestBtn)
            {
                this.GuestBtn.onClick.RemoveAllListeners();
                this.GuestBtn.onClick.AddListener(new UnityAction(this.GuestLogin));
                this.GuestBtn.interactable = true;
            }
            if (this.hideBtn != null)
            {
                this.hideBtn.onClick.RemoveAllListeners();
                this.hideBtn.onClick.AddListener(new UnityAction(this.SetAccount));
            }
            if (this.registBtn != null)
            {
                this.registBtn.onClick.RemoveAllListeners();
                this.registBtn.onClick.AddListener(new UnityAction(this.ShowRegistPage));
            }
            if (this.UserAgreement != null)
            {
                this.UserAgreement.isOn = false;
                this.UserAgreement.onValueChanged.RemoveAllListeners();
                this.UserAgreement.onValueChanged.AddListener(new UnityAction<bool>(this.OnAgreementToggle));
            }
        }

        /// <summary>
        /// Only the login button's click handlers are removed here; the other handlers are replaced
        /// at the next Display.
        /// </summary>
        public override void Hiding()
        {
            DelegateBridge _c__Hotfix0_Hiding = __Hotfix0_Hiding;
            if (_c__Hotfix0_Hiding != null)
            {
                _c__Hotfix0_Hiding.__Gen_Delegate_Imp17(this);
                return;
            }
            base.Hiding();
            if (this.LoginBtn)
            {
                this.LoginBtn.onClick.RemoveAllListeners();
            }
        }

        public void Login()
        {
            DelegateBridge _c__Hotfix0_Login = __Hotfix0_Login;
            if (_c__Hotfix0_Login != null)
            {
                _c__Hotfix0_Login.__Gen_Delegate_Imp17(this);
                return;
            }
            // Disabled during the request to prevent duplicate submissions; both callbacks enable
            // it again while the agreement is on.
            this.LoginBtn.interactable = false;
            Singleton<HttpWrapper>.getSingleton().TrialLogin(this.MobileInput.text, this.PasswordInput.text, delegate (HttpWrapper.HttpMsg msg)
            {
                if (msg.code == "200")
                {
                    Debug.Log("__Login1  success:" + msg.result.ToJson());
                    Singleton<LoginUserManager>.getSingleton().UpdateUserInfo(msg.result);
                    Singleton<LoginUserManager>.getSingleton().EnterHomePage();
                }
                else
                {
                    this.LoginBtn.interactable = true;
                    Singleton<MessageManager>.getSingleton().ShowMessageWindow(msg.msg, 3, null);
                }
                // Runs on success too; the button follows the agreement toggle, which may have been
                // switched off while the request was pending.
                this.LoginBtn.interactable = this.UserAgreement.isOn;
            }, delegate ()
            {
                this.LoginBtn.interactable = this.UserAgreement.isOn;
            });
        }

        /// <summary>
        /// Unlike Login, the guest button is re-enabled after every reply and on a failed request,
        /// with no agreement check.
        /// </summary>
        public void GuestLogin()
        {
            DelegateBridge _c__Hotfix0_GuestLogin = __Hotfix0_GuestLogin;
            if (_c__Hotfix0_GuestLogin != null)
            {
                _c__Hotfix0_GuestLogin.__Gen_Delegate_Imp17(this);
                return;
            }
            this.GuestBtn.interactable = false;
            Singleton<HttpWrapper>.getSingleton().GuestInfo(new Action<HttpWrapper.HttpMsg>(delegate (HttpWrapper.HttpMsg msg)
            {
                if (msg.code == "200")
                {
                    Singleton<LoginUserManager>.getSingleton().UpdateUserInfo(msg.result);
                    Singleton<LoginUserManager>.getSingleton().EnterHomePage();
                }
                else
                {
                    this.GuestBtn.interactable = true;
                    Singleton<MessageManager>.getSingleton().ShowMessageWindow(msg.msg, 3, null);
                }
                this.GuestBtn.interactable = true;
            }), delegate
            {
                this.GuestBtn.interactable = true;
            });
        }

        /// <summary>
        /// Wired to hideBtn in Display. Its body only checks the hotfix bridge, so a click does
        /// nothing unless a bridge is set.
        /// </summary>
        private void SetAccount()
        {
            DelegateBridge _c__Hotfix0_SetAccount = __Hotfix0_SetAccount;
            if (_c__Hotfix0_SetAccount != null)
            {
                _c__Hotfix0_SetAccount.__Gen_Delegate_Imp17(this);
                return;
            }
        }

        /// <summary>
        /// Opens the TrialRegistPage form through UIManager.
        /// </summary>
        private void ShowRegistPage()
        {
            DelegateBridge _c__Hotfix0_ShowRegistPage = __Hotfix0_ShowRegistPage;
            if (_c__Hotfix0_ShowRegistPage != null)
            {
                _c__Hotfix0_ShowRegistPage.__Gen_Delegate_Imp17(this);
                return;
            }
            UIManager.GetInstance().ShowUIForms(UIConstant.TrialRegistPage);
        }

        /// <summary>
        /// Ties the login button directly to the toggle; the input fields are not checked.
        /// </summary>
        private void OnAgreementToggle(bool isOn)
        {
            DelegateBridge _c__Hotfix0_OnAgreementToggle = __Hotfix0_OnAgreementToggle;
            if (_c__Hotfix0_OnAgreementToggle != null)
            {
                _c__Hotfix0_OnAgreementToggle.__Gen_Delegate_Imp22(this, isOn);
                return;
            }
            this.LoginBtn.interactable = isOn;
        }

        /// <summary>
        /// These two methods call the BaseUIForm methods directly, bypassing this class's overrides
        /// and their bridge checks.
        /// </summary>
        private void BaseDisplay()
        {
            base.Display();
        }

        private void BaseHiding()
        {
            base.Hiding();
        }
    }
}
