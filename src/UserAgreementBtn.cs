/*
 * A button that opens the web view page, then posts a notification carrying the agreement title,
 * the agreement URL and two "1" flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Core;
using Logic;

public class UserAgreementBtn : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnAgreebtnClicked);
    }

    void OnAgreebtnClicked()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
        Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL, new string[] { "《大科学用户协议》及《隐私权保护政策》", StringConstant.UserAgreementUrl, "1", "1" });
    }
}
