/*
 * Main user-center page: shows avatar, nickname and class-hour counts, and routes its buttons to
 * other pages. Display and Redisplay both refresh avatar, name and class hours from the logged-in
 * user and the server; Display also requests basic user info and rewires the buttons, and Hiding
 * clears them. Class hours are stored on the user and shown in two texts. Quit resets the forms,
 * clears the user and returns to the launcher.
 */
using Tool;
using UnityEngine;
using UnityEngine.UI;
using Core;
using ApplicationManager;
using Logic;
public class UserCenterPage : BaseUIForm
{
    public Texture2D texture = null;
    public CircleImage UserImage;
    public Button UserImageBtn;
    public Text UserName;
    public Button EditUserInfoBtn;
    public Button quitBtn;
    public Button BackBtn;
    public Button MyPurchaseOrdersBtn;
    public Button SuggestBtn;
    public Button AboutUsBtn;

    public Text ClassDown;
    public Text ClassLeft;

    public PhotoResizePanel photoResizePanel;
    public override void Display()
    {
        base.Display();
        Debug.Log("UseCenterPageDisplay");
        // No callback is given, so nothing on this page waits for this reply; the texts below come
        // from the cached user.
        HttpWrapper.getSingleton().GetBasicUserInfo(null);
        EditUserInfoBtn.onClick.RemoveAllListeners();
        // Removing before adding keeps one handler per button if Display runs twice.
        EditUserInfoBtn.onClick.AddListener(() =>  UIManager.GetInstance().ShowUIForms(UIConstant.UserBasicInfoPage));
        BackBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.AddListener(()=>
        { 
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.UserCenterPage);
        });
        MyPurchaseOrdersBtn.onClick.RemoveAllListeners();
        MyPurchaseOrdersBtn.onClick.AddListener(OpenMyPurchaseOrder);
        SuggestBtn.onClick.RemoveAllListeners();
        SuggestBtn.onClick.AddListener(OpenSuggestPage);
        AboutUsBtn.onClick.RemoveAllListeners();
        AboutUsBtn.onClick.AddListener(OpenAboutUs);
        quitBtn.onClick.RemoveAllListeners();
        quitBtn.onClick.AddListener(Quit);
        LoginUserManager.getSingleton().User.GetUserImg(tex => UserImage.sprite = TextureHelper.TransTextureToSprite(tex));
        UserName.text = LoginUserManager.getSingleton().User.GetNickName();
        
        // Only code "200" is handled; other replies leave the texts unchanged.
        HttpWrapper.getSingleton().GetClassHour(msg=>
        {
            if (msg.code == "200")
            {
                if(LoginUserManager.getSingleton().User!=null)
                {
                    // int.Parse throws on non-integer text, which stops the rest of this callback.
                    LoginUserManager.getSingleton().User.ClassDone=int.Parse(msg.result["class_done"].ToString());
                    LoginUserManager.getSingleton().User.ClassLeft=int.Parse(msg.result["class_left"].ToString());
                }
                // A reply arriving after the page is destroyed skips the texts.
                if (ClassDown!= null)
                {
                    ClassDown.text = msg.result["class_done"].ToString();
                }
                if (ClassLeft != null)
                {
                    ClassLeft.text = msg.result["class_left"].ToString();
                }
            }
        });
    }

    public override void Redisplay()
    {
        base.Redisplay();
        // Buttons are not rewired here; the listeners from Display still apply.
        LoginUserManager.getSingleton().User.GetUserImg(tex => UserImage.sprite = TextureHelper.TransTextureToSprite(tex));
        UserName.text = LoginUserManager.getSingleton().User.GetNickName();
        HttpWrapper.getSingleton().GetClassHour(msg=>
        {
            if (msg.code == "200")
            {
                if(LoginUserManager.getSingleton().User!=null)
                {
                    LoginUserManager.getSingleton().User.ClassDone=int.Parse(msg.result["class_done"].ToString());
                    LoginUserManager.getSingleton().User.ClassLeft=int.Parse(msg.result["class_left"].ToString());
                }
                // As in Display, a reply arriving after the page is destroyed skips the texts.
                if (ClassDown != null)
                {
                    ClassDown.text = msg.result["class_done"].ToString();
                }
                if (ClassLeft != null)
                {
                    ClassLeft.text = msg.result["class_left"].ToString();
                }
            }
        });
    }

    public override void Hiding()
    {
        base.Hiding();

        UserImageBtn.onClick.RemoveAllListeners();
        EditUserInfoBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.RemoveAllListeners();
        quitBtn.onClick.RemoveAllListeners();
        SuggestBtn.onClick.RemoveAllListeners();
        AboutUsBtn.onClick.RemoveAllListeners();
        MyPurchaseOrdersBtn.onClick.RemoveAllListeners();
        // Forces a full garbage collection every time the page hides.
        System.GC.Collect();
    }

    private void BtnAddListener(Button btn, UnityEngine.Events.UnityAction call)
    {
        if (btn != null)
        {
            btn.onClick.AddListener(call);
        }
    }
    private void OpenMyPurchaseOrder()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
        // Payload is title, URL, then two "1" strings read by the web view page.
        Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL,new string[]{"我的订单",StringConstant.UserPurchaseOrderURL,"1","1"});
    }

    private void OpenSuggestPage()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.SettingComplaintSuggestionPage);
    }

    private void OpenAboutUs()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
        Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL,new string[]{"关于我们",StringConstant.AboutUsURL,"1","1"});
    }

    void Quit()
    {
        // The launcher is shown only after the form stack is reset and the user info cleared.
        UIManager.GetInstance().ResetForms();
        Core.Singleton<ApplicationManager.LoginUserManager>.getSingleton().ClearUserInfo();
        UIManager.GetInstance().ShowUIForms(UIConstant.LauncherPage);
    }
}
