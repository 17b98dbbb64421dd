/*
 * Shows the logged-in user's profile fields and opens an editor panel for each one. Display wires
 * the buttons, fills the texts from LoginUserManager's user and subscribes to change
 * notifications; Hiding removes listeners and subscriptions, so Display and Hiding must alternate
 * or handlers pile up. A new icon goes from NativeToolkit's picker to PhotoResizePanel, which
 * posts the cropped texture back through USER_HEADIMG_CHANGED. Going back posts the basic info to
 * the server before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool;
using Core;
using ApplicationManager;
using System;
using Logic;

public class UserBasicInfoPage : BaseUIForm
{
    public Button BackBtn;
    public Button UserIconBtn;
    public Button NickNameBtn;
    public Button SexBtn;
    public Button BirthdayBtn;
    public Button CountryBtn;
    public Button RegionBtn;

    public CircleImage UserIcon;
    public Text NickText;
    public Text SexText;
    public Text BirthdayText;
    public Text AgeText;
    public Text CountryText;
    public Text RegionText;
    
    public override void Display()
    {
        base.Display();

        // Nothing is cleared here, so Hiding must run between two Display calls or each button
        // gets its handler twice.
        UserIconBtn.onClick.AddListener(EditUserIcon);
        NickNameBtn.onClick.AddListener(EditNickName);
        SexBtn.onClick.AddListener(EditSex);
        BirthdayBtn.onClick.AddListener(EditBirthday);
        CountryBtn.onClick.AddListener(EditCountry);
        RegionBtn.onClick.AddListener(EditRegion);
        BackBtn.onClick.AddListener(OnBackBtnClick);

        // Cleared first so any field the user lacks shows blank.
        NickText.text = string.Empty;
        SexText.text = string.Empty;
        BirthdayText.text = string.Empty;
        AgeText.text = string.Empty;
        CountryText.text = string.Empty;
        RegionText.text = string.Empty;

        // The icon arrives through a callback and may appear after the texts.
        LoginUserManager.getSingleton().User.GetUserImg(tex => {UserIcon.sprite = TextureHelper.TransTextureToSprite(tex); });
        NickText.text =LoginUserManager.getSingleton().User.GetNickName();
        // Code 0 leaves the text blank, 1 shows 男 and any other value 女.
        SexText.text = (LoginUserManager.getSingleton().User.GetSex() == 0 ? string.Empty : LoginUserManager.getSingleton().User.GetSex() == 1 ? "男": "女");
        var birthday = LoginUserManager.getSingleton().User.GetBirthday();
        // new DateTime(0) equals DateTime.MinValue and marks an unset birthday, blanking both
        // birthday and age.
        BirthdayText.text = birthday == new DateTime(0)?string.Empty:birthday.ToString("yyyy-MM-dd");
        AgeText.text = birthday == new DateTime(0) ? string.Empty : GetAge(birthday).ToString();
        CountryText.text = LoginUserManager.getSingleton().User.GetCountry();
        RegionText.text = LoginUserManager.getSingleton().User.GetRegion();

        Notification.getSingleton().AddObserver(GameConstant.USER_BIRTHDAY_CHANGED,OnBirthDaychange);
        Notification.getSingleton().AddObserver(GameConstant.USER_HEADIMG_CHANGED,OnHeadImgChanged);
        // These handlers are anonymous, so Hiding can only clear their keys wholesale with
        // RemoveObservers.
        Notification.getSingleton().AddObserver(GameConstant.USER_NICK_CHANGED,nick=> NickText.text= (string)nick);
        // Unlike Display, this has no blank case: 1 shows 男, anything else 女.
        Notification.getSingleton().AddObserver(GameConstant.USER_SEX_CHANGED,sex=> SexText.text =(int)sex == 1 ? "男" : "女");
        Notification.getSingleton().AddObserver(GameConstant.USER_COUNTRY_CHANGED,country=> CountryText.text =(string)country);
        Notification.getSingleton().AddObserver(GameConstant.USER_REGION_CHANGED,region=> RegionText.text =(string)region);
    }

    public override void Redisplay()
    {
        base.Redisplay();
        // Redisplay and Freeze only log the birth value.
        Debug.Log(LoginUserManager.getSingleton().User.Birth);
    }

    public override void Freeze()
    {
        base.Freeze();
        Debug.Log(LoginUserManager.getSingleton().User.Birth);
    }

    public override void Hiding()
    {
        base.Hiding();
        UserIconBtn.onClick.RemoveAllListeners();
        NickNameBtn.onClick.RemoveAllListeners();
        SexBtn.onClick.RemoveAllListeners();
        BirthdayBtn.onClick.RemoveAllListeners();
        CountryBtn.onClick.RemoveAllListeners();
        RegionBtn.onClick.RemoveAllListeners();
        BackBtn.onClick.RemoveAllListeners();

        Notification.getSingleton().RemoveObserver(GameConstant.USER_HEADIMG_CHANGED,OnHeadImgChanged);
        // The birthday handler is named but is cleared by key like the anonymous ones.
        Notification.getSingleton().RemoveObservers(GameConstant.USER_BIRTHDAY_CHANGED);
        Notification.getSingleton().RemoveObservers(GameConstant.USER_NICK_CHANGED);
        Notification.getSingleton().RemoveObservers(GameConstant.USER_SEX_CHANGED);
        Notification.getSingleton().RemoveObservers(GameConstant.USER_COUNTRY_CHANGED);
        Notification.getSingleton().RemoveObservers(GameConstant.USER_REGION_CHANGED);
    }


    private void OnBackBtnClick()
    {
        // Edits made in the editor panels are posted before the page closes.
        LoginUserManager.getSingleton().PostUserBasicInfo();
        UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.UserBasicInfoPage);
    }

    private void EditUserIcon()
    {
        // Without storage permission a prompt offers to open system settings, yet the picker below
        // still opens.
        if(!PermissionHelper.ReturnAndroidPerMission(DevicePermission.READ_EXTERNAL_STORAGE))
        {
             MessageManager.getSingleton().ShowMessageWindowWithBtns("请开启《大科学》读取存储数据权限!", "确定", true, ()=>{NativeGallery.OpenSettings();},null,true,null);
        }
        // Removing before adding keeps exactly one ImagePicked handler on the static event across
        // repeated taps.
        NativeToolkit.OnImagePicked -= ImagePicked;
        NativeToolkit.OnImagePicked += ImagePicked;
        NativeToolkit.PickImage();
    }

    private void ImagePicked(Texture2D tex, string path = null)
    {
        // The condition is true exactly when tex is not null; the path checks do not change the
        // outcome.
        if (path != null && FileHelper.CheckFileExist(path) && tex != null || tex != null)
        {
            // Shown before posting, since PhotoResizePanel subscribes only in its Display.
            UIManager.GetInstance().ShowUIForms(UIConstant.PhotoResizePanel);
            Notification.getSingleton().Post(GameConstant.USER_INPORT_PHOTO_TO_RESIZE_PANEL, tex);
        }
        else
        {
            Debug.Log("File path not exist" + path);
        }
    }

    private void OnHeadImgChanged(object o)
    {
        var tex = (Texture2D)o;
        Debug.Log("Changing img");
        // Sprite over the whole texture with a centred pivot.
        var sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        UserIcon.sprite = sprite;
        // Closes the upload message window opened by PhotoResizePanel.
        MessageManager.getSingleton().CloseMessageWindow();
        Debug.Log("Changed img");
    }

    private void EditNickName()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.EditNickPanel);
    }

    private void EditSex()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.EditSexPanel);
    }

    private void EditBirthday()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.EditBirthdayPanel);
    }

    private void EditCountry()
    {
        UIManager.GetInstance().ShowUIForms(UIConstant.EditCountryPanel);
    }

    private void EditRegion()
    {
        // Regions need a country; with none the tap does nothing.
        if (string.IsNullOrEmpty(LoginUserManager.getSingleton().User.GetCountry())) return;
        UIManager.GetInstance().ShowUIForms(UIConstant.EditRegionPanel);
    }

    private void OnBirthDaychange(object o)
    {
        var birth = (DateTime)o;
        // The posted value must be a DateTime; no unset-date check is made here.
        BirthdayText.text = birth.ToString("yyyy-MM-dd");
        AgeText.text = GetAge(birth).ToString();
    }

    /// <summary>
    /// Whole years lived: one less than the difference of years until this year's birthday.
    /// </summary>
    private static int GetAge(DateTime birth)
    {
        int age = DateTime.Now.Year - birth.Year;
        // Example: born in June, checked in March of a year 24 later: AddYears(24) is still ahead,
        // so 23. A 29 February birth lands on 28 February in non-leap years.
        return DateTime.Now < birth.AddYears(age) ? age - 1 : age;
    }
}
