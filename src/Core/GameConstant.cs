/*
 * Defines the integer event ids that Notification posts and listeners match on, each computed once
 * as the GetHashCode of a fixed string when the class is first used. string.GetHashCode is not
 * guaranteed to give the same value across runtimes or processes. These ids therefore hold only
 * within one run and should not be stored or sent elsewhere. The id follows the string literal,
 * not the field name.
 */
namespace Core
{
    public class GameConstant
    {
        /// <summary>
        /// Hashes TOUCHER_WARNNING_WINDOW_SHOW rather than the field name; MessageManager posts
        /// this id for both the plain and the selection window.
        /// </summary>
        public static readonly int WARNNING_WINDOW_SHOW = "TOUCHER_WARNNING_WINDOW_SHOW".GetHashCode();
        /// <summary>
        /// The audio ids hash mixed-case or joined spellings; for example, AUDIO_CLIP_PlAY_ONCE
        /// hashes "AUDIOCLIPPlAYONCE". The id must therefore be read from the field, not rebuilt
        /// from its name.
        /// </summary>
        public static readonly int AUDIO_CLIP_PLAY_LOOP_START = "AudioClipPlayLoopStart".GetHashCode();
        public static readonly int AUDIO_CLIP_PLAY_LOOP_END = "AudioClipPlayLoopEnd".GetHashCode();
        public static readonly int AUDIO_CLIP_PlAY_ONCE = "AUDIOCLIPPlAYONCE".GetHashCode();

        /// <summary>
        /// These three ids carry ShareSDKManager results, and their payload types differ: an int, a
        /// WechatUserInfo or null, and a string or message object. A listener must cast according
        /// to the id it subscribed to.
        /// </summary>
        public static readonly int WECHAT_AUTOHORIZE_RESULT = "WECHAT_AUTOHORIZE_RESULT".GetHashCode();
        public static readonly int WECHAT_GET_USER_INFO_RESULT = "WECHAT_GET_USER_INFO_RESULT".GetHashCode();
        public static readonly int WECHAT_SHARE_RESULT = "WECHAT_SHARE_RESULT".GetHashCode();
        public static readonly int LOGGER_MESSAGE = "LOGGER_MESSAGE".GetHashCode();

        public static readonly int USER_INFO_CHANGED = "USER_INFO_CHANGED".GetHashCode();
        
        public static readonly int SHOW_WEB_VIEW_OF_URL = "SHOW_WEB_VIEW_OF_URL".GetHashCode();
        public static readonly int SET_SHARE_BTN_EVENT = "SET_SHARE_BTN_EVENT".GetHashCode();
        public static readonly int WEBVIEW_RESIZE = "WEBVIEW_RESIZE".GetHashCode();
        public static readonly int HOME_PAGE_REFRESH = "HOME_PAGE_REFRESH".GetHashCode();
        public static readonly int USER_INPORT_PHOTO_TO_RESIZE_PANEL = "USER_INPORT_PHOTO_TO_RESIZE_PANEL".GetHashCode();
        public static readonly int USER_HEADIMG_CHANGED = "USER_HEADIMG_CHANGED".GetHashCode();
        public static readonly int USER_NICK_CHANGED = "USER_NICK_CHANGED".GetHashCode();
        public static readonly int USER_SEX_CHANGED = "USER_SEX_CHANGED".GetHashCode();
        public static readonly int USER_BIRTHDAY_CHANGED = "USER_BIRTHDAY_CHANGED".GetHashCode();
        public static readonly int USER_EDIT_COUNTRY_CHOOSING = "USER_EDIT_COUNTRY_CHOOSING".GetHashCode();
        public static readonly int USER_COUNTRY_CHANGED = "USER_COUNTRY_CHANGED".GetHashCode();
        public static readonly int USER_REGION_CHANGED = "USER_REGION_CHANGED".GetHashCode();
        public static readonly int RESERVATION_TIMES_SELECTED_FOR_EACH_WEEKDAY = "RESERVATION_TIMES_SELECTED_FOR_EACH_WEEKDAY".GetHashCode();
        public static readonly int RESERVATION_TIME_HAS_BEEN_SELECTED = "RESERVATION_TIME_HAS_BEEN_SELECTED".GetHashCode();
        public static readonly int RESERVATION_CHECK_SELECT_AVAILABLE = "RESERVATION_CHECK_SELECT_AVAILABLE".GetHashCode();
        public static readonly int FIXED_RESERVATION_TIMES_CLEAR = "FIXED_RESERVATION_TIMES_CLEAR".GetHashCode();
        public static readonly int FIXED_RESERVATION_START_DATE_SUBMITED = "FIXED_RESERVATION_START_DATE_SUBMITED".GetHashCode();
        public static readonly int ON_COURSE_PURCHASE_PACKAGE_ITEM_SELECTED = "ON_COURSE_PURCHASE_PACKAGE_ITEM_SELECTED".GetHashCode();
        public static readonly int ON_IOS_APP_PURCHASE_IAP_BUTTON_CLICKED = "ON_IOS_APP_PURCHASE_IAP_BUTTON_CLICKED".GetHashCode();
        public static readonly int COURSE_VIDEO_CURRENT_TIME = "COURSE_VIDEO_CURRENT_TIME".GetHashCode();
        public static readonly int COURSE_VIDEO_OPERATION = "COURSE_VIDEO_OPERATION".GetHashCode();
        public static readonly int COUTSE_ON_APPLICATION_PAUSE = "COUTSE_ON_APPLICATION_PAUSE".GetHashCode();
        
    }
}
