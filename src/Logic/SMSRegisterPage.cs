/*
 * Runs a registration form that collects a nickname, a mobile number and an SMS code, then asks
 * the HTTP wrapper to send the code and later to bind the number. Input handlers clear the message
 * line and re-run the field checks, which decide whether the captcha and bind buttons can be
 * clicked. The checks may also write an error into MsgText, and OnBindBtnClicked will not send
 * while that text is non-empty. A countdown coroutine locks the captcha button after a request;
 * Freeze stops it but keeps countdownSecond, and Redisplay restarts it from the seconds left. Each
 * method first hands off to its static hotfix bridge when one is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XLua;

namespace Logic
{
    public class SMSRegisterPage : BaseUIForm
    {
        public InputField NickNameInput;

        public InputField PhoneNumInput;

        public InputField CaptchaInput;

        public Button GetCaptchaBtn;

        public Button BindBtn;

        public Toggle UserAgreement;

        public Button UserAgreementBtn;

        public Text MsgText;

        /// <summary>
        /// Label inside GetCaptchaBtn, found in Display; it shows either the default caption or the
        /// seconds remaining.
        /// </summary>
        private Text GetCaptchaText;

        /// <summary>
        /// Running countdown, or null when none is active; OnGetCaptchaBtnClicked checks it so a
        /// second countdown is not started.
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// True while CountDownRoutine is looping; OnMobileInputChange keeps the captcha button
        /// disabled while it is set.
        /// </summary>
        private bool CountingDown = false;

        /// <summary>
        /// Accepted values for the first three digits of a phone number, checked in
        /// CheckMobileInput.
        /// </summary>
        private List<int> MobileNumHeads;

        /// <summary>
        /// Seconds left in the current countdown. Freeze leaves it unchanged so Redisplay can
        /// resume from it, and StopCoroutine sets it to zero.
        /// </summary>
        private int countdownSecond = 0;

        /// <summary>
        /// When a static bridge is set, it replaces the C# body of its paired method: the method
        /// passes itself and its arguments to the bridge, returns the bridge's result and skips the
        /// rest.
        /// </summary>
        private static DelegateBridge _c__Hotfix0_ctor;

        private static DelegateBridge __Hotfix0_Display;

        private static DelegateBridge __Hotfix0_Hiding;

        private static DelegateBridge __Hotfix0_Redisplay;

        private static DelegateBridge __Hotfix0_Freeze;

        private static DelegateBridge __Hotfix0_OnGetCaptchaBtnClicked;

        private static DelegateBridge __Hotfix0_StopCoroutine;

        private static DelegateBridge __Hotfix0_OnBindBtnClicked;

        private static DelegateBridge __Hotfix0_CountDown;

        private static DelegateBridge __Hotfix0_BindResult;

        private static DelegateBridge __Hotfix0_OnNickInputChange;

        private static DelegateBridge __Hotfix0_OnMobileInputChange;

        private static DelegateBridge __Hotfix0_CheckNameInput;

        private static DelegateBridge __Hotfix0_CheckMobileInput;

        private static DelegateBridge __Hotfix0_OnCaptchaCodeChange;

        private static DelegateBridge __Hotfix0_OnAgreementToggle;

        private static DelegateBridge __Hotfix0_CheckCaptchaCodeInput;

        private static DelegateBridge __Hotfix0_UpdateBindBtn;

        private static DelegateBridge __Hotfix0_CheckBindCondition;

        public SMSRegisterPage()
        {
            // The prefix list is filled before the constructor's bridge runs, so a replacement
            // constructor already sees it populated.
            List<int> list = new List<int>();
            list.Add(133);
            list.Add(149);
            list.Add(153);
            list.Add(173);
            list.Add(177);
            list.Add(180);
            list.Add(181);
            list.Add(189);
            list.Add(199);
            list.Add(130);
            list.Add(131);
            list.Add(132);
            list.Add(145);
            list.Add(155);
            list.Add(156);
            list.Add(166);
            list.Add(171);
            list.Add(175);
            list.Add(176);
            list.Add(185);
            list.Add(186);
            list.Add(134);
            list.Add(135);
            list.Add(136);
            list.Add(137);
            list.Add(138);
            list.Add(139);
            list.Add(147);
            list.Add(150);
            list.Add(151);
            list.Add(152);
            list.Add(157);
            list.Add(158);
            list.Add(159);
            list.Add(178);
            list.Add(182);
            list.Add(183);
            list.Add(184);
            list.Add(187);
            list.Add(188);
            list.Add(198);
            this.MobileNumHeads = list;
            DelegateBridge _c__Hotfix0_ctor = SMSRegisterPage._c__Hotfix0_ctor;
            if (_c__Hotfix0_ctor != null)
            {
                _c__Hotfix0_ctor.__Gen_Delegate_Imp17(this);
            }
        }

        /// <summary>
        /// Resets the form each time it opens. It wires the buttons and field handlers, clears
        /// every field and the message, and unchecks the agreement. Both buttons stay disabled
        /// until the input makes them valid.
        /// </summary>
        public override void Display()
        {
            DelegateBridge _c__Hotfix0_Display = __Hotfix0_Display;
            if (_c__Hotfix0_Display != null)
            {
                _c__Hotfix0_Display.__Gen_Delegate_Imp17(this);
                return;
            }
            base.Display();
            if (this.GetCaptchaBtn != null)
            {
                this.GetCaptchaBtn.onClick.RemoveAllListeners();
                this.GetCaptchaBtn.onClick.AddListener(this.OnGetCaptchaBtnClicked);
            }
            if (this.BindBtn != null)
            {
                this.BindBtn.onClick.RemoveAllListeners();
                this.BindBtn.onClick.AddListener(this.OnBindBtnClicked);
            }
            if (this.NickNameInput != null)
            {
                this.NickNameInput.keyboardType = TouchScreenKeyboardType.Default;
                // Listeners are removed before the text is cleared, so emptying the field does not
                // run OnNickInputChange. The handler is attached only afterwards, and the two
                // fields below follow the same order.
                this.NickNameInput.onValueChanged.RemoveAllListeners();
                this.NickNameInput.text = string.Empty;
                this.NickNameInput.onValueChanged.AddListener(this.OnNickInputChange);
            }
            if (this.PhoneNumInput != null)
            {
                this.PhoneNumInput.keyboardType = TouchScreenKeyboardType.NumberPad;
                this.PhoneNumInput.onValueChanged.RemoveAllListeners();
                this.PhoneNumInput.text = string.Empty;
                this.PhoneNumInput.onValueChanged.AddListener(this.OnMobileInputChange);
            }
            if (this.CaptchaInput != null)
            {
                this.CaptchaInput.keyboardType = TouchScreenKeyboardType.NumberPad;
                this.CaptchaInput.onValueChanged.RemoveAllListeners();
                this.CaptchaInput.text = string.Empty;
                this.CaptchaInput.onValueChanged.AddListener(this.OnCaptchaCodeChange);
            }
            if (this.UserAgreement != null)
            {
                this.UserAgreement.isOn = false;
                this.UserAgreement.onValueChanged.RemoveAllListeners();
                this.UserAgreement.onValueChanged.AddListener(this.OnAgreementToggle);
            }
            // GetCaptchaText is assigned only here, so StopCoroutine, CountDownRoutine and
            // BindResult depend on Display having run first.
            this.GetCaptchaText = this.GetCaptchaBtn.GetComponentInChildren<Text>();
            this.GetCaptchaText.text = "获取验证码";
            this.MsgText.text = string.Empty;
            this.BindBtn.interactable = false;
            this.GetCaptchaBtn.interactable = false;
        }

        /// <summary>
        /// Only the two click handlers are detached; the field and toggle handlers stay attached
        /// until the next Display replaces them.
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
            if (this.GetCaptchaBtn != null)
            {
                this.GetCaptchaBtn.onClick.RemoveListener(this.OnGetCaptchaBtnClicked);
            }
            if (this.BindBtn != null)
            {
                this.BindBtn.onClick.RemoveListener(this.OnBindBtnClicked);
            }
        }

        public override void Redisplay()
        {
            DelegateBridge _c__Hotfix0_Redisplay = __Hotfix0_Redisplay;
            if (_c__Hotfix0_Redisplay != null)
            {
                _c__Hotfix0_Redisplay.__Gen_Delegate_Imp17(this);
                return;
            }
            base.Redisplay();
            // Resumes a countdown that Freeze interrupted; for example, if it was frozen with 42
            // seconds left, this starts CountDown(42).
            if (this.countdownSecond != 0)
            {
                this.coroutine = base.StartCoroutine(this.CountDown(this.countdownSecond));
            }
        }

        /// <summary>
        /// Stops the countdown without resetting countdownSecond, so Redisplay can pick up from the
        /// remaining seconds.
        /// </summary>
        public override void Freeze()
        {
            DelegateBridge _c__Hotfix0_Freeze = __Hotfix0_Freeze;
            if (_c__Hotfix0_Freeze != null)
            {
                _c__Hotfix0_Freeze.__Gen_Delegate_Imp17(this);
                return;
            }
            base.Freeze();
            if (this.coroutine != null)
            {
                base.StopCoroutine(this.coroutine);
            }
        }

        private void OnGetCaptchaBtnClicked()
        {
            DelegateBridge _c__Hotfix0_OnGetCaptchaBtnClicked = __Hotfix0_OnGetCaptchaBtnClicked;
            if (_c__Hotfix0_OnGetCaptchaBtnClicked != null)
            {
                _c__Hotfix0_OnGetCaptchaBtnClicked.__Gen_Delegate_Imp17(this);
                return;
            }
            Debug.Log("OnGetCaptchaBtnClicked");
            // A click during a countdown does not restart it, but the request below is sent either
            // way.
            if (this.coroutine == null)
            {
                this.coroutine = base.StartCoroutine(this.CountDown(60));
            }
            // The countdown starts before the reply arrives; a failed request or an error reply
            // stops it again and re-enables the captcha button.
            Singleton<HttpWrapper>.getSingleton().PostPhoneNumToGetCaptcha(this.PhoneNumInput.text, true, delegate (HttpWrapper.HttpMsg msg)
            {
                // A reply whose code is not "200" but whose msg is "success" shows no message and
                // leaves the countdown running.
                if (msg.code != "200")
                {
                    if (msg.msg != "success")
                    {
                        this.MsgText.text = msg.msg;
                        this.StopCoroutine();
                    }
                }
                else
                {
                    Debug.Log("获取验证码成功~");
                }
            }, delegate (string err)
            {
                Debug.Log(err);
                this.MsgText.text = "获取验证码失败，请重试";
                this.StopCoroutine();
            });
        }

        /// <summary>
        /// This name overlaps MonoBehaviour.StopCoroutine: calls with no arguments reach this
        /// method, while base.StopCoroutine(coroutine) reaches Unity's. It cancels the countdown
        /// and returns the captcha button to its idle state.
        /// </summary>
        private void StopCoroutine()
        {
            DelegateBridge _c__Hotfix0_StopCoroutine = __Hotfix0_StopCoroutine;
            if (_c__Hotfix0_StopCoroutine != null)
            {
                _c__Hotfix0_StopCoroutine.__Gen_Delegate_Imp17(this);
                return;
            }
            if (this.coroutine != null)
            {
                base.StopCoroutine(this.coroutine);
            }
            // Cleared so that the next OnGetCaptchaBtnClicked can start a fresh countdown.
            this.coroutine = null;
            // No seconds are left for Redisplay to count down.
            this.countdownSecond = 0;
            this.CountingDown = false;
            this.GetCaptchaBtn.interactable = true;
            this.GetCaptchaText.text = "获取验证码";
        }

        /// <summary>
        /// Sends the bind request only when no message is showing and every check passes. MsgText
        /// is tested first, so CheckBindCondition, which can write its own error, runs only when
        /// the line is empty.
        /// </summary>
        private void OnBindBtnClicked()
        {
            DelegateBridge _c__Hotfix0_OnBindBtnClicked = __Hotfix0_OnBindBtnClicked;
            if (_c__Hotfix0_OnBindBtnClicked != null)
            {
                _c__Hotfix0_OnBindBtnClicked.__Gen_Delegate_Imp17(this);
                return;
            }
            if (string.IsNullOrEmpty(this.MsgText.text) && this.CheckBindCondition())
            {
                // Disabled to block repeat submissions. Neither callback re-enables it, so it
                // stays off until an input change or the toggle runs UpdateBindBtn.
                this.BindBtn.interactable = false;
                Singleton<HttpWrapper>.getSingleton().BindMobile(this.NickNameInput.text, this.PhoneNumInput.text, this.CaptchaInput.text, this.BindResult, delegate (string err)
                {
                    Singleton<MessageManager>.getSingleton().ShowMessageWindow("当前网络不佳，请重试", 1, null);
                });
                return;
            }
            // Each empty field overwrites the previous prompt, so the last one wins: if both the
            // nickname and the code are empty, the code prompt is shown.
            if (string.IsNullOrEmpty(this.NickNameInput.text))
            {
                this.MsgText.text = "请输入昵称";
            }
            if (string.IsNullOrEmpty(this.PhoneNumInput.text))
            {
                this.MsgText.text = "请输入手机";
            }
            if (string.IsNullOrEmpty(this.CaptchaInput.text))
            {
                this.MsgText.text = "请输入验证码";
            }
        }

        /// <summary>
        /// Returns the routine without starting it; callers pass it to StartCoroutine and keep the
        /// returned Coroutine handle.
        /// </summary>
        private IEnumerator CountDown(int second)
        {
            DelegateBridge _c__Hotfix0_CountDown = __Hotfix0_CountDown;
            if (_c__Hotfix0_CountDown != null)
            {
                return _c__Hotfix0_CountDown.__Gen_Delegate_Imp106(this, second);
            }
            return this.CountDownRoutine(second);
        }

        /// <summary>
        /// Counts down one second per step. For 60 it shows 60, waits, shows 59, and so on, leaving
        /// the loop after the 60th wait with countdownSecond at 0. It then shows the expiry
        /// message, restores the button and clears the coroutine field.
        /// </summary>
        private IEnumerator CountDownRoutine(int second)
        {
            this.countdownSecond = second;
            // Clears any earlier message, including a previous expiry notice.
            this.MsgText.text = string.Empty;
            this.GetCaptchaBtn.interactable = false;
            this.CountingDown = true;
            while (this.countdownSecond > 0)
            {
                this.GetCaptchaText.text = string.Format("再次获取({0})", this.countdownSecond);
                yield return new WaitForSeconds(1f);
                this.countdownSecond--;
            }
            this.CountingDown = false;
            this.MsgText.text = "验证码超过有效期请重新输入";
            this.GetCaptchaText.text = "获取验证码";
            this.GetCaptchaBtn.interactable = true;
            this.coroutine = null;
        }

        /// <summary>
        /// Handles the server reply to BindMobile. On code "200" the returned result updates the
        /// logged-in user and the page is closed through UIManager; any other code shows the
        /// server's msg.
        /// </summary>
        private void BindResult(HttpWrapper.HttpMsg msg)
        {
            DelegateBridge _c__Hotfix0_BindResult = __Hotfix0_BindResult;
            if (_c__Hotfix0_BindResult != null)
            {
                _c__Hotfix0_BindResult.__Gen_Delegate_Imp21(this, msg);
                return;
            }
            Debug.Log("Result.code" + msg.code);
            if (msg.code == "200")
            {
                Singleton<LoginUserManager>.getSingleton().UpdateUserInfo(msg.result);
                this.GetCaptchaText.text = "获取验证码";
                UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SMSRegisterPage);
            }
            else
            {
                this.MsgText.text = msg.msg;
            }
        }

        public void OnNickInputChange(string value)
        {
            DelegateBridge _c__Hotfix0_OnNickInputChange = __Hotfix0_OnNickInputChange;
            if (_c__Hotfix0_OnNickInputChange != null)
            {
                _c__Hotfix0_OnNickInputChange.__Gen_Delegate_Imp16(this, value);
                return;
            }
            this.MsgText.text = string.Empty;
            this.UpdateBindBtn();
        }

        /// <summary>
        /// Enables the captcha button only for a complete, accepted number while no countdown is
        /// running. Only that branch re-evaluates the bind button; other changes leave it as it
        /// was, and OnBindBtnClicked checks again before sending.
        /// </summary>
        public void OnMobileInputChange(string phoneNum)
        {
            DelegateBridge _c__Hotfix0_OnMobileInputChange = __Hotfix0_OnMobileInputChange;
            if (_c__Hotfix0_OnMobileInputChange != null)
            {
                _c__Hotfix0_OnMobileInputChange.__Gen_Delegate_Imp16(this, phoneNum);
                return;
            }
            this.MsgText.text = string.Empty;
            if (this.CheckMobileInput() && !this.CountingDown)
            {
                this.GetCaptchaBtn.interactable = true;
                this.UpdateBindBtn();
                return;
            }
            this.GetCaptchaBtn.interactable = false;
        }

        /// <summary>
        /// Returns false without a message for an empty nickname. It also returns false for a
        /// nickname that CodeHelper.CheckExistIllegalLetter rejects, and in that case writes a
        /// message to MsgText.
        /// </summary>
        private bool CheckNameInput()
        {
            DelegateBridge _c__Hotfix0_CheckNameInput = __Hotfix0_CheckNameInput;
            if (_c__Hotfix0_CheckNameInput != null)
            {
                return _c__Hotfix0_CheckNameInput.__Gen_Delegate_Imp79(this);
            }
            if (string.IsNullOrEmpty(this.NickNameInput.text))
            {
                return false;
            }
            if (CodeHelper.CheckExistIllegalLetter(this.NickNameInput.text))
            {
                this.MsgText.text = "昵称格式错误,请重新填写";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the text is exactly characterLimit long and its first three
        /// characters, parsed as a number, are in MobileNumHeads. Once the text has three
        /// characters, a rejected prefix writes a message; shorter text just returns false. For
        /// example, "133" passes the prefix test but returns false until the field reaches its
        /// limit.
        /// </summary>
        private bool CheckMobileInput()
        {
            DelegateBridge _c__Hotfix0_CheckMobileInput = __Hotfix0_CheckMobileInput;
            if (_c__Hotfix0_CheckMobileInput != null)
            {
                return _c__Hotfix0_CheckMobileInput.__Gen_Delegate_Imp79(this);
            }
            string text = this.PhoneNumInput.text;
            if (!string.IsNullOrEmpty(text))
            {
                if (text.Length >= 3 && !this.MobileNumHeads.Contains(int.Parse(text.Substring(0, 3))))
                {
                    this.MsgText.text = "很抱歉，目前暂不支持您输入的手机号段，请重新填写";
                    return false;
                }
                return text.Length == this.PhoneNumInput.characterLimit;
            }
            return false;
        }

        public void OnCaptchaCodeChange(string code)
        {
            DelegateBridge _c__Hotfix0_OnCaptchaCodeChange = __Hotfix0_OnCaptchaCodeChange;
            if (_c__Hotfix0_OnCaptchaCodeChange != null)
            {
                _c__Hotfix0_OnCaptchaCodeChange.__Gen_Delegate_Imp16(this, code);
                return;
            }
            this.MsgText.text = string.Empty;
            this.UpdateBindBtn();
        }

        private void OnAgreementToggle(bool isOn)
        {
            DelegateBridge _c__Hotfix0_OnAgreementToggle = __Hotfix0_OnAgreementToggle;
            if (_c__Hotfix0_OnAgreementToggle != null)
            {
                _c__Hotfix0_OnAgreementToggle.__Gen_Delegate_Imp22(this, isOn);
                return;
            }
            this.UpdateBindBtn();
        }

        /// <summary>
        /// A code counts as complete only when its length equals the field's characterLimit.
        /// </summary>
        private bool CheckCaptchaCodeInput()
        {
            DelegateBridge _c__Hotfix0_CheckCaptchaCodeInput = __Hotfix0_CheckCaptchaCodeInput;
            if (_c__Hotfix0_CheckCaptchaCodeInput != null)
            {
                return _c__Hotfix0_CheckCaptchaCodeInput.__Gen_Delegate_Imp79(this);
            }
            string text = this.CaptchaInput.text;
            return !string.IsNullOrEmpty(text) && text.Length == this.CaptchaInput.characterLimit;
        }

        /// <summary>
        /// Copies CheckBindCondition onto the bind button; the nickname, code and agreement
        /// handlers call it, and so does a valid mobile change.
        /// </summary>
        private void UpdateBindBtn()
        {
            DelegateBridge _c__Hotfix0_UpdateBindBtn = __Hotfix0_UpdateBindBtn;
            if (_c__Hotfix0_UpdateBindBtn != null)
            {
                _c__Hotfix0_UpdateBindBtn.__Gen_Delegate_Imp17(this);
                return;
            }
            if (this.CheckBindCondition())
            {
                this.BindBtn.interactable = true;
                return;
            }
            this.BindBtn.interactable = false;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so each call writes at most one
        /// of the name and number messages. The agreement toggle is checked last.
        /// </summary>
        private bool CheckBindCondition()
        {
            DelegateBridge _c__Hotfix0_CheckBindCondition = __Hotfix0_CheckBindCondition;
            if (_c__Hotfix0_CheckBindCondition != null)
            {
                return _c__Hotfix0_CheckBindCondition.__Gen_Delegate_Imp79(this);
            }
            return this.CheckNameInput() && this.CheckMobileInput() && this.CheckCaptchaCodeInput() && this.UserAgreement.isOn;
        }

        /// <summary>
        /// This method and the three below call the BaseUIForm lifecycle methods directly,
        /// bypassing this class's overrides and their bridge checks.
        /// </summary>
        private void BaseDisplay()
        {
            base.Display();
        }

        private void BaseHiding()
        {
            base.Hiding();
        }

        private void BaseRedisplay()
        {
            base.Redisplay();
        }

        private void BaseFreeze()
        {
            base.Freeze();
        }
    }
}
