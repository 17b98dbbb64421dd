using System;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;

public class StringConstant
{
    public static string Version { get { return "1.2"; } }
    public static string Platform
    {
        get
        {
#if UNITY_IOS
            return "1";
#else
            return "0";
#endif
        }
    }

    public static string WechatUserInfoPath { get { return Application.persistentDataPath + "/WeChatUserInfo.txt"; } }
    public static string LogFilePath { get { return Application.persistentDataPath + "/DebugLog.Txt"; } }

    public static string TextureDirPath { get { return Application.persistentDataPath + "/Textures"; } }
    public static string CourseAbDirPath { get { return Application.persistentDataPath + "/CourseData"; } }
    public static string UserInfoPath { get { return Application.persistentDataPath + "/UserInfo.txt"; } }
    /// <summary>
    /// 引导页触屏配置
    /// </summary>
    public static string TouchConfigPath { get { return Application.persistentDataPath + "/TouchConfigJson.txt"; } }
    /// <summary>
    /// UI Path配置
    /// </summary>
    public static string UIPathJsonPath { get { return Application.persistentDataPath + "/UIPathJson.txt"; } }
    

    public static string QiNiuPath { get { return "http://{0}.assetcdn.example/{1}"; } }
    public static string HotFixAssetWebUrl
    {
        get
        {
            return "http://test001.assetcdn.example/AssetBundles/{0}/" + assetbundleName;
        }
    }

    public static string HotFixAssetBundlePath
    {
        get
        {
        	return Application.persistentDataPath + "/{0}";
        }
    }

    #region API
	
#region Official
private const string officialurl = "https://api.sciencecourse.example";
#endregion

	// 获取服务器时间
	public const string timespanUrl = "/api/serverinfo/timespan";
	
	// 检查账户是否存在
	public const string checkUrl = "/api/account/check";
	public const string loginUrl = "/api/account/login";
	public const string sendsmsUrl = "/api/account/sendsms";
	
	// 微信授权
	public const string wxloginUrl = "/api/account/wxlogin";	
	public const string bindmobileUrl = "/api/account/bindmobile";
	public const string wxcodeUrl = "/api/account/wxcode?regId={0}";
	public const string wxloginaskUrl = "/api/account/wxloginask?code={0}";

	// 1.1.1 app登录接口
	public const string apploginUrl = "/api/account/applogin";
	
	// 1.1.2 app绑定微信接口
	public const string appBindUrl = "/api/account/appbind";
	
	// 1.2 获取游客用户信息
	public const string getGuestInfoUrl = "/api/account/guest";

	public static string HeadUrl { get { return officialurl; } }
	public static string QiNiuTestHead(QiniuWrapper.Bucket bucket)
	{
		switch (bucket)
		{
			case QiniuWrapper.Bucket.TestBucket:
				return "http://test001.assetcdn.example";
			case QiniuWrapper.Bucket.LogBucket:
				return string.Empty;
			default:
				return string.Empty;
		}
	}
	
	// 2.1 检查版本
	public const string checkVersionUrl = "/api/v1/user/version?uid={0}&version={1}";
	
	// 2.2上报补偿完成情况接口
	public const string userPatchDone = "/api/v1/user/patchDone";

	// 2.3 获取用户信息
	public const string getUserUrl = "/api/v1/user/get?id={0}";

	// 2.4 上报设备信息
	public const string deviceUrl = "/api/v1/user/device";

	// 2.5(app) 首次推送设备信息
	public const string wechatOnceUrl = "/api/v1/user/once";
	
	// 2.6 获取学时剩余信息
	public const string userHoursUrl = "/api/v1/user/hours";
	
	// 2.7 修改用户头像(弃用，七牛复用，勿删)
	public const string userAvatarUrl = "/api/v1/user/avatar";
	
	// 2.8 修改个人资料
	public const string userUpdateUrl = "/api/v1/user/update";
	
	// 2.9 获取用户详细信息
	public const string userDetailUrl = "/api/v1/user/detail?uid={0}";
	
	// 2.10 上报课时信息
	public const string classhourUrl = "/api/v1/user/classhour?uid={0}";
	
	// 2.13 学员锁定课程
	public const string suggestUrl = "/api/v1/user/suggest";


	// 3.1 获取首页课程列表
	public const string courseHomeUrl = "/api/v1/course/homepage?uid={0}";
	
	// 3.2 获取最近上过的课程
	public const string coursePastUrl = "/api/v1/course/past?uid={0}";
	
	// 3.4获取Banner
	public const string courseBannerUrl = "/api/v1/course/banner?uid={0}";

	// 3.7 获取主页
	public const string homeInfoUrl = "/api/v1/user/home?uid={0}";

	// 3.9 预约正式课
	public const string bookClassUrl = "/api/v1/course/bookclass";
	
	// 3.9 预约正式课
	public const string bookFixedClassUrl = "/api/v1/course/bookfixed";
	
	// 3.10 获取预约规则
	public const string getBookRuleUrl = "/api/v1/course/getbookrule?uid={0}";
	
	// 3.11 修改预约
	public const string bookUpdateUrl = "/api/v1/course/bookupdate";
	
	// 3.12 取消预约课程
	public const string bookCancelUrl = "/api/v1/course/bookcancel";
	
	/// <summary>
	/// 06.15新增，获取是否预约过 Unity
	/// </summary>
	public const string getBookTimeUrl = "/api/v1/course/getbooked?uid={0}&cid={1}";
	
	// 3.2 开始课程
	public const string courseStartUrl = "/api/v1/course/start";
	
	// 3.3 结束课程
	public const string courseFinishUrl = "/api/v1/course/finish";
	
	// 4.1 上报下载课程信息
	public const string getCourseModulesUrl = "/api/v1/course/resource?pid={0}";
	
	// 5.2 获取报名学员
	public const string getCourseFakeUsersUrl = "/api/v1/course/robots?uid={0}&pid={1}";
	
	// 5.8 获取课程成绩
	public const string getCourseRecordUrl = "/api/v1/course/record?uid={0}&recordId={1}";

	// 5.11 苹果app 购买课时
	public const string getCoursePurchasePackageUrl = "/api/v1/course/getpackage?uid={0}";
	
	// 5.12 更新学时
	public const string UpdateCourseHoursUrl = "/api/v1/user/applehours";
	
	// 应用层套课封装
	// 这个返回值增加了 classId
	// 7.3 获取课程课时
	public const string courseClassHowUrl = "/api/v1/course/classshow?uid={0}&cid={1}&pid={2}";
	
	// 8.1.1 app监控 app性能参数上报,可批量上报多条监控数据记录
	public const string applogsUrl = "/api/v1/monitor/applogs";

	// 8.1.2 app监控 app神策埋点上传,只支持单条上传，请注意
	public const string applogUrl = "/api/account/applog";
	
	// 8.2 网络测试
	public const string networkUrl = "/api/v1/monitor/network";
	
	// 8.3 app课程过程监控
	public const string appCourseProcessUrl = "/api/v1/monitor/process";
	
	// 8.1.3 app监控 小程序端交互验收确认
	public const string appMonitorVideoInteractUrl = "/api/v1/monitor/videoInteract";
	
	// 8.1.4 app监控 编程实验室交互验收确认
	public const string appMonitorLabInteractUrl = "/api/v1/monitor/labInteract";
	
	// 8.1.5 app监控 对战大厅交互验收确认
	public const string appMonitorMatchInteractUrl = "/api/v1/monitor/matchInteract";
	
	#region H5
	private const string WebH5OfficialURL = "https://app.sciencecourse.example";
	public static string WebH5Head { get { return WebH5OfficialURL; } }
	
	/// <summary>
	/// 用户服务协议URL
	/// </summary>
	public static string UserAgreementUrl { get { return string.Format("{0}/userProtocol.html", WebH5Head); } }
	/// <summary>
	/// 用户-》账户中心-》充值记录URL
	/// </summary>
	public static string UserPurchaseOrderURL
	{
		get
		{
			return string.Format("{0}/order.html?uid={1}", WebH5Head, Singleton<LoginUserManager>.getSingleton().GetUserAccount());
		}
	}
	/// <summary>
	/// 关于我们URL
	/// </summary>
	public static string AboutUsURL { get { return string.Format("{0}/about.html", WebH5Head); } }
	/// <summary>
	/// 购买链接
	/// </summary>
	/// <param name="uid"></param>
	/// <returns></returns>
	public static string PurchaseURL(string uid) { return string.Format("{0}/purchase.html?uid={1}", WebH5Head, uid); }
	
	/// <summary>
	/// 课程终结性考核URL
	/// </summary>
	public static string CourseRecord { get { return WebH5Head + "/course.html?uid={0}&recordId={1}"; } }
	#endregion H5
	#endregion

	// RS-热更新资源包文件名格式
	public static string assetbundleName = "hotfix0611.assetbundle";
}
