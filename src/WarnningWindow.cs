/*
 * A warning popup that listens for WARNNING_WINDOW_SHOW while displayed and builds its text, up to
 * two buttons and an optional close button from the WarnningMessage payload. Hiding removes the
 * observer and the button listeners. A positive wait time starts a countdown coroutine that closes
 * the window and then runs the first button's callback. The coroutine handle is shared, so a new
 * message or a manual close stops the countdown first.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;
using Logic;

public class WarnningWindow : BaseUIForm
{
    public Text infoText;
    public Button btn;
    public Text BtnText;
    public Button btn2;
    public Text BtnText2;
    public Button CloseBtn;
    private Coroutine coroutine;

    public override void Display()
    {
        base.Display();
        Singleton<Notification>.getSingleton().AddObserver(GameConstant.WARNNING_WINDOW_SHOW,ShowWarningPanel);
    }

    public override void Hiding()
    {
        btn.onClick.RemoveAllListeners();
        btn2.onClick.RemoveAllListeners();
        Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.WARNNING_WINDOW_SHOW,ShowWarningPanel);
        base.Hiding();
    }

    public override void Freeze()
    {
        base.Freeze();

    }

    public override void Redisplay()
    {
        base.Redisplay();

    }

    public void ShowWarningPanel(object o)
    {
        // A direct cast throws on any other payload type, so the null check only catches a null
        // payload.
        WarnningMessage m = (WarnningMessage)o;
        if (m != null)
        {
            ShowWarnning(m.ShowMessage,m.waitSecond,m.btn1Text,m.btn1ClickClose,m.btn1CallBack,m.btn2Text,m.btn2ClickClose,m.btn2CallBack,m.showCloseBtn);
            gameObject.SetActive(true);
        }
       
       
    }

    private void AutoCloseWindow(int second, System.Action callback)
    {
        coroutine = StartCoroutine(AutoCloseWarningPanel(second,callback));
    }

    System.Collections.IEnumerator AutoCloseWarningPanel(int second,System.Action callback)
    {
        // The countdown works in whole seconds: a wait of 3 gives three one-second waits, about
        // three seconds in all, before the window closes.
        while (second > 0)
        {
            yield return new WaitForSeconds(1.0f);
            second--;
        }
        CloseWarningWindow();
        // This runs after the close request and is the same callback the first button uses.
        callback?.Invoke();
    }

    private void ShowWarnning(string info,int waitSecond, string btn1Text = "", bool btn1Close = true, System.Action btn1CallBack = null,string btn2Text = "",bool btn2Close = true, System.Action btn2CallBack = null, bool ShowCloseBtn = false)
    {
        infoText.text = info;
        // A newer message ends the running countdown, so an old timer cannot close it.
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = null;
        if (waitSecond > 0)
        {
            AutoCloseWindow(waitSecond,btn1CallBack);
        }
        if (!string.IsNullOrEmpty(btn1Text))
        {
            // Listeners are cleared before one is added, so a reused window does not stack
            // callbacks from earlier messages.
            btn.onClick.RemoveAllListeners();
            btn.transform.parent.gameObject.SetActive(true);
            btn.gameObject.SetActive(true);
            btn.onClick.AddListener(() =>
            {
                btn1CallBack?.Invoke();
                if (btn1Close)
                {
                    CloseWarningWindow();
                }
            });
            BtnText.text = btn1Text;
        }
        else
        {
            // With no text, the first button's parent is hidden too, which the second button's
            // branch does not do.
            btn.transform.parent.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(btn2Text))
        {
            btn2.gameObject.SetActive(true);
            btn2.onClick.RemoveAllListeners();
            btn2.onClick.AddListener(() =>
            {
                btn2CallBack?.Invoke();
                if (btn2Close)
                {
                    CloseWarningWindow();
                }
            });
            BtnText2.text = btn2Text;
        }
        else
        {
           btn2.gameObject.SetActive(false);
        }

        if (CloseBtn != null)
        {
            // CloseBtn may be unassigned. When it is present, ShowCloseBtn only toggles its
            // visibility, and its close listener is rebound every time.
            CloseBtn.gameObject.SetActive(ShowCloseBtn);
            CloseBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.AddListener(CloseWarningWindow);
        }
       
    }

    public void CloseWarningWindow()
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
        coroutine = null;
        // Removing "(Clone)" closes an instantiated copy under its base form name.
        UIManager.GetInstance().CloseOrReturnUIForms(name.Replace("(Clone)", string.Empty));
    }
}
