/*
 * Holds the identifiers of the app's windows, pages and panels as string fields of one class. They
 * cover login and registration, the home page, course packages, reservations, settings and the
 * editing of user information. They also cover the course screen with its video, ranking, result
 * and quiz parts.
 */
using UnityEngine;
using Core;

/// <summary>
/// Each field's value is exactly its own name, so nameof(UIConstant.HomePage) yields the same text.
/// The fields are static but neither const nor readonly, so an assignment anywhere changes the
/// value every reader sees.
/// </summary>
public class UIConstant
{
	//警告窗口
	public static string WarnningWindow = "WarnningWindow";
	public static string TrialLoginPage = "TrialLoginPage"; //试用登录界面
    public static string TrialRegistPage = "TrialRegistPage";//注册
    public static string LauncherPage = "LauncherPage";//项目入口
	public static string WeChatLoginPage = "WeChatLoginPage"; //微信登录界面
	public static string SMSRegisterPage = "SMSRegisterPage"; //手机注册界面
	public static string HomePage = "HomePage";//首页
	public static string HomePopWindow = "HomePopWindow";//首页弹窗
	public static string SelectionWarnningWindow = "SelectionWarnningWindow";//首页弹窗
	public static string CoursePackagePurchasePage = "CoursePackagePurchasePage"; //课包购买
	public static string ReservationPage = "ReservationPage";//预约
	public static string ReservationFixedCoursesPage = "ReservationFixedCoursesPage";//固定预约
	public static string ReservationFixedCoursesSubmitPage = "ReservationFixedCoursesSubmitPage";//提交预约
	public static string ReservationSingleCoursePage = "ReservationSingleCoursePage";//单课预约
	public static string SingleCourseReservationSuccessPage = "SingleCourseReservationSuccessPage";//单课预约成功
	public static string SettingPage = "SettingPage";//设置
	public static string UserFigurePage = "UserFigurePage"; //个人中心
	public static string UserInfoPage = "UserInfoPage";//个人信息
	public static string SettingComplaintSuggestionPage = "SettingComplaintSuggestionPage";//投诉与建议
	public static string WebViewPage = "WebViewPage";//WebView界面

	//用户信息
	public static string UserCenterPage = "UserCenterPage";
	//个人基本信息
	public static string UserBasicInfoPage = "UserBasicInfoPage";
	//修改生日
	public static string EditBirthdayPanel = "EditBirthdayPanel";
	//改变头像大小
	public static string PhotoResizePanel = "PhotoResizePanel";
	//修改昵称
	public static string EditNickPanel = "EditNickPanel";
	//修改性别
	public static string EditSexPanel = "EditSexPanel";
	//修改国籍
	public static string EditCountryPanel = "EditCountryPanel";
	//修改地区
	public static string EditRegionPanel = "EditRegionPanel";

    public static string CourseLoadingPage = "CourseLoadingPage";//课程加载

	public static string SharePopPanel = "SharePopPanel";//分享弹窗

	/// <summary>
	/// The names from here to the end all begin with Course. CourseVideoInteraction is the only
	/// name in the class ending in neither Page, Panel nor Window.
	/// </summary>
	public static string CourseExUIBasePage = "CourseExUIBasePage"; //课程主界面
	public static string CourseVideoPage = "CourseVideoPage";//课程界面视频部分
	public static string CourseCompetitionPage = "CourseCompetitionPage"; //课程界面对比部分
	public static string CourseRankingPage = "CourseRankingPage";//课程界面排名部分
	public static string CourseResultPage = "CourseResultPage";//课程结果
	public static string CourseVideoInteraction = "CourseVideoInteraction";//课程界面视频部分Interaction
	public static string CourseQuizPanel = "CourseQuizPanel";//课程提问
	public static string CourseVideoHeadPanel = "CourseVideoHeadPanel";//课程界面视频左上角部分
}
