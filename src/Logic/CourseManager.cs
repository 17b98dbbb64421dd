/*
 * Runs one lesson from start to exit. Init requests the module list and the fake players, and
 * OnModulesReceived builds a CourseModule for each remaining step. For each module, AddModule
 * creates a download, preload, run and release action and files them by step number. Downloads go
 * into a shared queue. Each OnModuleComplete releases the current step, advances the index, runs
 * the next step's action and preloads the one after. Asset bundle progress is tracked through
 * AssetbundleData states that CheckAssetbundleDataState polls. QuitCourse clears all tables and
 * returns to the Main scene in portrait.
 */
using System.Collections.Generic;
using Tool;
using UnityEngine;
using Core;
using ApplicationManager;
using static ApplicationManager.DataManager;
using System;
using System.Collections;
using static ApplicationManager.DataManager.CourseDatas;
using DG.Tweening;

namespace Logic
{
    /// <summary>
    /// Lazy singleton component. GetInstance creates it, and QuitCourse drops the static reference,
    /// so the next GetInstance call builds a fresh manager.
    /// </summary>
    public class CourseManager : MonoBehaviour
    {
        private static CourseManager _Instance = null;
        private CourseData courseData;
        private CourseVideoPage videoPlayer;
        private CourseLoadingPage loadingPage;

        /// <summary>
        /// Only read in StartCourseModule and ShowCourseVideoHead, where it picks between the
        /// head-panel path and the resume path.
        /// </summary>
        private bool ShowVideoHead;
        /// <summary>
        /// Zero-based index of the step that is running. Step N in the saved record corresponds to
        /// index N-1 here, because RecordCourseCurStep stores the index just after it is
        /// incremented.
        /// </summary>
        private int currentActionIndex;
        private int ModulesCount;

        private List<CourseModule> modules = new List<CourseModule>();
        /// <summary>
        /// Each entry takes a continuation that it calls when its download ends, successfully or
        /// not. The PoolManager queue relies on that call to move on to the next module.
        /// </summary>
        private List<System.Action<System.Action>> DownloadActionList = new List<System.Action<System.Action>>();
        private Dictionary<int, System.Action> ModuleStepActionList = new Dictionary<int, System.Action>();//将所有的步骤方法存入字典
        private Dictionary<int, System.Action> PreloadActionDic = new Dictionary<int, System.Action>();//将模块预加载方法存入字典
        private Dictionary<int, System.Action> ReleaseActionDic = new Dictionary<int, System.Action>();//模块资源释放方法存入字典

        //资源包
        private Dictionary<int, AssetbundleData> assetbundleDic = new Dictionary<int, AssetbundleData>(); //保存的所有资源
        private List<OtherPlayerData> otherPlayerDatas = new List<OtherPlayerData>();                     //保存的所有角色数据
        private Dictionary<string, object> courseBundleDic = new Dictionary<string, object>();            //在一节课程中各个模块之间共享的数据

        /// <summary>
        /// Set false when the module request is sent and true when its callback returns, including
        /// when the response code is not 200.
        /// </summary>
        private bool ModulesLoadComplete;
        private Coroutine coroutine;
        /// <summary>
        /// Cached and reused between loading-bar updates in CheckAssetbundleDataState, so each poll
        /// does not allocate a new wait.
        /// </summary>
        private WaitForSeconds waitSecondes = new WaitForSeconds(0.3f);
        /// <summary>
        /// Selects DownloadToLocalwww over DownloadToLocal in DownloadAssetbundle.
        /// </summary>
        public bool usewww = true;

        /// <summary>
        /// Every read and write of the step index in this class goes through this property.
        /// </summary>
        private int curActionIndex
        {
            get { return currentActionIndex; }
            set
            {
                currentActionIndex = value;
            }
        }

        //操作状态 = 1 开始, 2 中途退出, 3 上课完毕
        private void UpdateCourseModuleState(int type)
        {
            // Sends the record with the current step index. Type 4 is also sent by
            // OnModuleComplete when no step actions remain.
            Singleton<HttpWrapper>.getSingleton().CourseRecordPost(courseData.CourseId, courseData.ProductID, type, curActionIndex);
        }

        /// <summary>
        /// Heartbeat that reports the course id and current step every 30 seconds. Init and
        /// QuitCourse stop the previous instance through the coroutine field, so only one runs at a
        /// time.
        /// </summary>
        private IEnumerator UpdateNetworkState()
        {
            while (gameObject != null)
            {
                yield return new WaitForSeconds(30);
                Debug.Log("UpdateNetworkState" + courseData.CourseId + ":" + curActionIndex);
                Singleton<HttpWrapper>.getSingleton().UpdateUserNetworkState(courseData.CourseId, curActionIndex);
            }
        }

        /// <summary>
        /// Yields one frame at a time until OnModulesReceived sets ModulesLoadComplete, logging on
        /// each frame while it waits.
        /// </summary>
        private IEnumerator StartPlayModules()
        {
            while (!ModulesLoadComplete)
            {
                Debug.Log("Modules Load not Complete");
                yield return null;
            }
        }

        /// <summary>
        /// Appends rather than replaces, so the list keeps growing until ClearModules empties it at
        /// quit.
        /// </summary>
        private void OnUsersReceived(HttpWrapper.HttpMsg msg)
        {
            if (msg.code == "200")
            {
                for (int i = 0; i < msg.result.Count; i++)
                {
                    otherPlayerDatas.Add(new OtherPlayerData(msg.result[i]));
                }
            }
            Debug.Log("请求课程数据：ProductID:" + courseData.ProductID);
        }

        /// <summary>
        /// 记录课程当前步骤
        /// </summary>
        /// <param name="step"></param>
        private void RecordCourseCurStep(int step)
        {
            // The key is the product name concatenated with the user id, so each user keeps a
            // separate resume point for each course on the device.
            string keystr = courseData.ProductName + GetUserInfo().ID;
            PlayerPrefs.SetInt(keystr, step);
            Debug.Log("记录本地步骤" + step);
        }
        /// <summary>
        /// 获取课程本地记录的步骤
        /// </summary>
        /// <returns></returns>
        private int GetCourseCurStep()
        {
            Debug.Log("获取当前课程步骤" + courseData.ProductName + GetUserInfo().ID);
            string key = courseData.ProductName + GetUserInfo().ID;
            if (PlayerPrefs.HasKey(key))
            {
                // A stored value of 0 or below, or no key at all, gives 1, so the caller's index
                // of step minus one is never negative.
                if (PlayerPrefs.GetInt(key) <= 0)//最小值设1，步骤从一开始
                    return 1;
                return PlayerPrefs.GetInt(key);
            }
            return 1;
        }
        /// <summary>
        /// 清楚本地记录的课程步骤
        /// </summary>
        private void ClearCourseStep()
        {
            string key = courseData.ProductName + GetUserInfo().ID;
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// 结束课程时清理资源
        /// </summary>
        private void ClearModules()
        {
            // Runs before the tables are emptied. Each module's release action is invoked once
            // here, and its bundle is unloaded together with its loaded objects.
            Debug.Log(" ModuleStepActionList.Count" + ModuleStepActionList.Count);
            for (int i = 0; i < modules.Count; i++)
            {
                int step = modules[i].step;
                Debug.Log("ModuleStepActionList id =" + step);
                if (ModuleStepActionList.ContainsKey(step))
                    ModuleStepActionList[step] = null;
                if (PreloadActionDic.ContainsKey(step))
                    PreloadActionDic[step] = null;
                if (ReleaseActionDic.ContainsKey(step))
                {
                    // Steps already completed were removed from ReleaseActionDic by
                    // OnModuleComplete, so only unreleased steps are released here.
                    ReleaseActionDic[step]?.Invoke();
                    ReleaseActionDic[step] = null;
                }
                if (assetbundleDic.ContainsKey(step))
                {
                    // Unload(true) also destroys the assets that were instantiated from the
                    // bundle.
                    if (assetbundleDic[step].assetBundle != null)
                        assetbundleDic[step].assetBundle.Unload(true);
                    assetbundleDic[step] = null;
                }
                modules[i] = null;
            }
            // Clears the shared bundle data as well, so SaveBundle values do not carry over into
            // the next course.
            modules.Clear();
            ModuleStepActionList.Clear();
            PreloadActionDic.Clear();
            ReleaseActionDic.Clear();
            assetbundleDic.Clear();
            otherPlayerDatas.Clear();
            courseBundleDic.Clear();
        }

        /// <summary>
        /// 进入后台时，该课程电话或者闹钟等操作的广播
        /// </summary>
        /// <param name="pause"></param>
        private void OnApplicationPause(bool pause)
        {
            // Other course components subscribe to this notification to react to calls, alarms or
            // backgrounding. The pause flag is passed through unchanged.
            Singleton<Notification>.getSingleton().Post(GameConstant.COUTSE_ON_APPLICATION_PAUSE, pause);
        }

        public static CourseManager GetInstance()
        {
            if (_Instance == null)
            {
                // Keeps the screen awake for the whole lesson; QuitCourse restores the system
                // setting.
                GameObject g = Instantiate<GameObject>(new GameObject());
                g.name = "CourseManager";
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                _Instance = g.AddComponent<CourseManager>();
            }
            return _Instance;
        }

        /// <summary>
        /// Order matters here. courseData must be set before CourseStart and RequestCourseModule
        /// read it. Both pages must be fetched before the module callback uses loadingPage. The old
        /// heartbeat is stopped before a new one starts.
        /// </summary>
        public void Init(CourseData course)
        {
            SceneHelper.SetScreeOrientation(ScreenOrientation.LandscapeRight);
            CheckCourseData(course);
            courseData = course;
            Singleton<HttpWrapper>.getSingleton().CourseStart(courseData.CourseId, courseData.ProductID);
            // Both pages are created now and hidden straight away. Later steps show them:
            // PreloadAction gives the player its URL, and CheckAssetbundleDataState drives the
            // loading bar.
            videoPlayer = (CourseVideoPage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.CourseVideoPage);
            videoPlayer.Hide();
            loadingPage = (CourseLoadingPage)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.CourseLoadingPage);
            loadingPage.Hiding();
            RequestCourseModule();
            StartCoroutine(StartPlayModules());
            if (coroutine != null)
                StopCoroutine(coroutine);
            coroutine = StartCoroutine(UpdateNetworkState());
        }

        /// <summary>
        /// Exit path for a normal finish, a network error dialog or a failed module request.
        /// </summary>
        public void QuitCourse()
        {
            Debug.Log("QuitCourseManager");
            // Reports an early exit (2) only when the index has not reached the module count.
            if (curActionIndex < ModulesCount)
                UpdateCourseModuleState(2);
            // Removes pending downloads from the queue before ClearModules unloads their
            // AssetbundleData objects.
            Singleton<PoolManager>.getSingleton().RemoveActions("CourseAbDownload");
            Debug.Log("ModuleStepActionList Count =" + ModuleStepActionList.Count);
            ClearModules();
            if (coroutine != null)
                StopCoroutine(coroutine);
            coroutine = null;
            _Instance = null;
            // The screen kept awake for the lesson may sleep again.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Singleton<AudioClipManager>.getSingleton().Destroy();
            loadingPage.Hiding();
            videoPlayer.Hiding();
            // After the Main scene loads, switches back to portrait, opens the home page and posts
            // a refresh, then unloads unused assets and forces a collection.
            Singleton<FastCoroutine>.getSingleton().AddCoroutine(SceneHelper.LoadScene("Main", null, () =>
            {
                SceneHelper.SetScreeOrientation(ScreenOrientation.Portrait);
                UIManager.GetInstance().ShowUIForms(UIConstant.HomePage);
                Singleton<Notification>.getSingleton().Post(GameConstant.HOME_PAGE_REFRESH, 3);
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
            ), false);
        }

        public List<OtherPlayerData> GetOtherPlayerData()
        {
            return otherPlayerDatas;
        }

        public LoginUserManager.UserInfo GetUserInfo()
        {
            return Singleton<LoginUserManager>.getSingleton().User;
        }

        public void OnModuleComplete()
        {
            // True only on the first call after the lesson starts or resumes. In that case the
            // next step has not been preloaded yet, so it is preloaded here before being run
            // below.
            if (curActionIndex == GetCourseCurStep() - 1)
            {
                Debug.Log("开始上课，当前步骤" + curActionIndex + "本地记录步骤" + GetCourseCurStep());
                if (PreloadActionDic.ContainsKey(curActionIndex + 1))
                {
                    PreloadActionDic[curActionIndex + 1]?.Invoke();
                }
                else
                {
                    Debug.Log("不存在预加载方法");
                }
            }
            Debug.Log("课程步骤" + curActionIndex + "完成");
            // The finished step's action is removed after running, so ClearModules will not
            // release it a second time.
            if (ReleaseActionDic.ContainsKey(curActionIndex))
            {
                ReleaseActionDic[curActionIndex]?.Invoke();
                ReleaseActionDic.Remove(curActionIndex);
            }
            // Sends the finished record when the completed step's key contains "Finish". This can
            // happen before the last step runs, since steps may remain after it.
            for (int i = 0; i < modules.Count; i++)
            {
                if (curActionIndex == modules[i].step)
                {
                    if (modules[i].step_key.Contains("Finish"))
                    {
                        Debug.Log("发送完课请求");
                        UpdateCourseModuleState(3);
                        Singleton<HttpWrapper>.getSingleton().CourseFinished(courseData.CourseId);
                        break;
                    }
                }
            }
            // Runs while step actions remain. The index is incremented, saved for resume, and that
            // step's action is invoked once and removed. Example: saved step 3 gives index 2, and
            // the first call here runs step 3 and then preloads step 4.
            if (ModuleStepActionList.Count > 0)
            {
                curActionIndex++;
                RecordCourseCurStep(curActionIndex);
                ModuleStepActionList[curActionIndex]?.Invoke();
                ModuleStepActionList[curActionIndex] = null;
                ModuleStepActionList.Remove(curActionIndex);
            }
            else
            {
                // With no step actions left, sends state 4, erases the resume record so the next
                // entry starts at step 1, and leaves the course.
                UpdateCourseModuleState(4);
                ClearCourseStep();
                QuitCourse();
                return;
            }
            Debug.Log("执行第" + (curActionIndex + 1) + "步预加载");
            Debug.Log("curActionIndex" + curActionIndex);
            // Preloads one step ahead, so its video URL is set and its bundle starts loading while
            // the current step plays.
            if (PreloadActionDic.ContainsKey(curActionIndex + 1))
            {
                PreloadActionDic[curActionIndex + 1]?.Invoke();
            }
            else
            {
                Debug.Log("不存在第" + (curActionIndex + 1) + "步预加载");
            }
        }

        /// <summary>
        /// 视频互动监控
        /// </summary>
        /// <param name="actionName">简洁总结的答题内容</param>
        /// <param name="select">简介总结的选择内容</param>
        /// <param name="result">0（伊筐）1（二筐）</param>
        public void VideoMonitor(string actionName, string select, int result)
        {
            Singleton<HttpWrapper>.getSingleton().MonitorVideoInteract(courseData.CourseId, courseData.ProductID, curActionIndex, actionName, select, result);
        }

        /// <summary>
        /// 模块化互动监控
        /// </summary>
        /// <param name="result">0 适合 1 不适合</param>
        public void LabMonitor(int result)
        {
            Singleton<HttpWrapper>.getSingleton().MonitorLabInteract(courseData.CourseId, courseData.ProductID, curActionIndex, result);
        }

        /// <summary>
        /// 匹配游戏监控
        /// </summary>
        /// <param name="selectCount">用户对于药篓选择的次数</param>
        /// <param name="result">最终药篓复原是否是正确的，0 正确, 1 错误</param>
        /// <param name="total">数据，获得总分数</param>
        /// <param name="time">用时时间</param>
        /// <param name="rank">和其他玩家比较分数的排名</param>
        public void MatchMonitor(int selectCount, int result, int total, int time, int rank)
        {
            Singleton<HttpWrapper>.getSingleton().MonitorMatchInteract(courseData.CourseId, courseData.ProductID, curActionIndex, selectCount, result, total, time, rank);
        }

        /// <summary>
        /// 在课程模块间传递对象
        /// </summary>
        /// <param name="key"></param>
        /// <param name="param"></param>
        public void SaveBundle(string key, System.Object param)
        {
            // Overwrites any existing value for the key, so the last module to save a key wins.
            if (courseBundleDic.ContainsKey(key))
                courseBundleDic[key] = param;
            else
                courseBundleDic.Add(key, param);
        }

        /// <summary>
        /// 在课程模块之间，获取对象
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public System.Object GetBundle(string key)
        {
            if (courseBundleDic.ContainsKey(key))
                return courseBundleDic[key];
            return null;
        }

        /// <summary>
        /// 上课历史界面，查看历史课程评价
        /// </summary>
        /// <param name="callback"></param>
        public void GetCourseResult(System.Action<System.Object> callback)
        {
            // The callback fires only for code 200, with the three scores joined as
            // "law,creative,hand". Any other code never calls it.
            Singleton<HttpWrapper>.getSingleton().CourseClassHow(courseData.CourseId, courseData.ProductID, (msg) =>
            {
                if (msg.code == "200")
                {
                    var Law = msg.result["law"].ToString();
                    var Creative = msg.result["creative"].ToString();
                    var Hand = msg.result["hand"].ToString();
                    callback(string.Format("{0},{1},{2}", Law, Creative, Hand));
                }
            });
        }

        private void CheckCourseData(CourseData newCourse)
        {
        }

        /// <summary>
        /// 加载课程模块
        /// </summary>
        private void RequestCourseModule()
        {
            // Sends the fake-player request and the module request together. Nothing here makes
            // one wait for the other.
            ModulesLoadComplete = false;
            Debug.Log("courseData.ProductID" + courseData.ProductID +"courseData name"+ courseData.ProductName);
            Singleton<HttpWrapper>.getSingleton().GetCourseFakeUsers(courseData.ProductID, OnUsersReceived);
            Singleton<HttpWrapper>.getSingleton().GetCourseModules(courseData.ProductID, OnModulesReceived, OnModulesReceivedError);
        }

        //请求课程回调
        private void OnModulesReceived(HttpWrapper.HttpMsg msg)
        {
            if (msg.code == "200")
            {
                Debug.Log("收到课程模块数据：" + msg.result.ToJson().ToString());
                // The count covers the whole course, but only entries from the resume index onward
                // become modules.
                ModulesCount = msg.result.Count;
                // Resumes from the saved step. A first run stores nothing, so the index is 0 and
                // every module is built.
                curActionIndex = GetCourseCurStep() - 1;
                ShowCourseVideoHead();
                Debug.Log("当前课程步骤：" + curActionIndex);
                if (curActionIndex < ModulesCount)//转播完成的课程还会进行二次播放，防止ui错误
                {
                    // Builds modules in list order. Steps before the resume point get no actions,
                    // so OnModuleComplete can never run them.
                    for (int i = curActionIndex; i < ModulesCount; i++)
                    {
                        Debug.Log("第" + i + "条课程数据：" + msg.result[i].ToJson().ToString());
                        CourseModule mod = new CourseModule(msg.result[i]);
                        AddModule(mod);
                    }
                    // The queue calls each download in turn and moves on when its continuation
                    // fires.
                    Singleton<PoolManager>.getSingleton().AddActions("CourseAbDownload", DownloadActionList);
                    // A lesson entered before its start time counts down on the loading page first.
                    loadingPage.gameObject.SetActive(true);
                    loadingPage.ShowLoadingPage(courseData, () =>
                    {
                        loadingPage.Hiding();
                        StartCourseModule();
                    });
                }
                else
                {
                    Debug.Log("当前步骤超出模块数量");
                }
            }
            else
            {
                Debug.LogError("Load Course modules error : " + msg.msg);
            }
            // Set true on every path out of this callback, so StartPlayModules stops waiting even
            // if the response failed.
            ModulesLoadComplete = true;
        }
        private void OnModulesReceivedError(string err)
        {
            // Shows the error message and passes QuitCourse as its callback.
            Singleton<MessageManager>.getSingleton().ShowMessageWindow("获取课程数据失败,请重试", 3, QuitCourse);
        }

        /// <summary>
        /// 添加模块数据信息
        /// </summary>
        private void AddModule(CourseModule module)
        {
            Debug.Log("添加课程模块数据, 步骤：" + module.step + "当前步骤：" + curActionIndex);
            modules.Add(module);
            // Only modules with a resource URL get an AssetbundleData entry. AnalysisAssetbundle
            // and DownloadAssetbundle depend on that entry existing exactly when ResUrl is set.
            if (!string.IsNullOrEmpty(module.ResUrl))
            {
                AssetbundleData abData = new AssetbundleData();
                assetbundleDic.Add(module.step, abData);
            }
            // Each of the four closures captures this module, so every step keeps its own URLs and
            // keys.
            System.Action<System.Action> downloadAction = DownloadAction(module);
            System.Action preloadAction = PreloadAction(module);
            System.Action moduleAction = ModuleAction(module);
            System.Action releaseAction = ReleaseAction(module);
            DownloadActionList.Add(downloadAction);
            // ModuleAction builds the step's run method, and it goes into the step table;
            // ReleaseAction goes into the release table.
            AddActionToDic(ModuleStepActionList, module.step, moduleAction);
            // If two modules share a step number, AddActionToDic keeps the first module's actions
            // and logs the later ones.
            AddActionToDic(PreloadActionDic, module.step, preloadAction);
            AddActionToDic(ReleaseActionDic, module.step, releaseAction);
        }

        private void AddActionToDic(Dictionary<int, System.Action> dic, int step, System.Action action)
        {
            if (dic != null)
            {
                // Never overwrites an existing step, and refuses a null action.
                if (!dic.ContainsKey(step))
                {
                    if (action != null)
                        dic.Add(step, action);
                    else
                        Debug.Log("Error!!! action is null");
                }
                else
                    Debug.Log("Error!!! dic already contain this key" + step);
            }
            else
                Debug.Log("Error!!! Dic is null");
        }

        /// <summary>
        /// 进入第一个课程
        /// </summary>
        private void StartCourseModule()
        {
            Debug.Log("开始进入第一步骤课程");
            // The first clause covers a resume with the video head enabled. The second covers a
            // run without it, where the index still equals the saved step minus one. In either
            // case OnModuleComplete starts the next step.
            if ((curActionIndex > 0 && ShowVideoHead) || (curActionIndex == GetCourseCurStep() - 1 && !ShowVideoHead))
                OnModuleComplete();
        }
        private void ShowCourseVideoHead()
        {
            // Shows the video head panel only at the very beginning of the course, when the head
            // flag is set.
            if (curActionIndex == 0 && ShowVideoHead)
            {
                UIManager.GetInstance().ShowUIForms(UIConstant.CourseVideoHeadPanel);
            }
        }     

        /// <summary>
        /// 下载方法
        /// </summary>
        /// <param name="module"></param>
        /// <returns></returns>
        private System.Action<System.Action> DownloadAction(CourseModule module)
        {
            // Every path calls cb exactly once. A module without a bundle, a failed download and a
            // successful download all let the queue continue.
            System.Action<System.Action> action = (cb) =>
            {
                Debug.Log("执行第" + module.step + "步骤 下载方法");
                if (!string.IsNullOrEmpty(module.ResUrl))
                {
                    Debug.Log("添加模块" + module.step + "module.ResUrl" + module.ResUrl);
                    Debug.Log("开始下载模块" + module.step);
                    // The progress callback below is empty; download progress reaches the UI only
                    // through the data's state and process fields.
                    DownloadAssetbundle(module, err =>
                    {
                        // The queue goes on to the next module; this step's wait reports the error.
                        Debug.LogError("PreloadAction DownloadAssetbundle :" + err);
                        cb?.Invoke();
                    }, () =>
                    {
                        Debug.Log("模块下载结束" + module.step);
                        cb?.Invoke();
                    }, value =>
                    {
                    });
                }
                else
                {
                    Debug.Log("没有下载，进入下个模块下载");
                    cb?.Invoke();
                }
            };
            return action;
        }

        /// <summary>
        /// 预加载方法
        /// </summary>
        private System.Action PreloadAction(CourseModule module)
        {
            // Preloading does two things. It sets the video URL, and, once the download queue
            // marks the bundle as Downloaded, it loads the bundle into memory. The loading bar is
            // not shown at this stage.
            System.Action action = () =>
            {
                Debug.Log("执行第" + module.step + "步骤 预加载方法");
                if (!string.IsNullOrEmpty(module.video_url))
                {
                    Debug.Log("初始化播放器" + module.video_url);
                    videoPlayer.SetVideoUrl(module.video_url);
                }
                if (!string.IsNullOrEmpty(module.ResUrl))
                {
                    // Downloading is passed as the progress state, so the bar is never updated
                    // here. The check only waits for the bundle or reports an error.
                    StartCoroutine(CheckAssetbundleDataState(module.step, AssetBundleState.Downloaded,
                        objs => {LoadAssetbundle(module.step); }, () =>
                        {
                            Debug.LogError("Course module load error,skip this module key is : " + module.step);
                            Singleton<MessageManager>.getSingleton().ShowMessageWindowWithBtns("网络加载出错，请退出重试", "确定", true, () =>
                            {
                                QuitCourse();
                            });
                        }, false, AssetBundleState.Downloading));
                }
            };
            return action;
        }

        /// <summary>
        /// 步骤执行方法
        /// </summary>
        /// <param name="module"></param>
        private System.Action ModuleAction(CourseModule module)
        {
            // Modules with a bundle wait for it to reach Loaded behind the loading bar, then play
            // any video and open the step_key form. Modules without one play their video straight
            // away. Every branch posts state 1.
            System.Action action = () =>
            {
                Debug.Log("执行第" + module.step + "步骤 运行方法");
                // Returns at once. The callback runs later from the coroutine, after the bundle is
                // loaded and the bar animation has finished.
                bool hasAb = AnalysisAssetbundle(module.step,
                    obj =>
                    {
                        Debug.Log("正在进行" + module.comment + "的第" + module.step + "步骤,stepkey ==" + module.step_key);
                        if (!string.IsNullOrEmpty(module.video_url))
                            videoPlayer.Play();
                        UIManager.GetInstance().ShowAndGetUIForm(module.step_key);
                    });
                Debug.Log("第" + module.step + "步骤 是否有资源需要下载" + hasAb);
                if (!hasAb)
                {
                    if (!string.IsNullOrEmpty(module.video_url))
                    {
                        Debug.Log("!hasAb" + module.step_key);
                        UpdateCourseModuleState(1);
                        videoPlayer.Play();
                    }
                    else
                    {
                        UpdateCourseModuleState(1);
                        Debug.Log("Current module at :" + module.step + ":" + module.comment);
                    }

                }
                else
                {
                    UpdateCourseModuleState(1);
                    Debug.Log("Current module at :" + module.step + ":" + module.comment);
                }
            };
            return action;
        }

        private System.Action ReleaseAction(CourseModule module)
        {
            // Releasing a bundle step closes its UI form and unloads its bundle. Any video is
            // hidden and released, so the next step's preload can assign a new URL.
            System.Action action = () =>
            {
                Debug.Log("执行第" + module.step + "步骤 释放方法");
                // A form is closed only if the module has both a bundle and a step key, matching
                // the forms opened from the bundle path in ModuleAction.
                if (!string.IsNullOrEmpty(module.ResUrl) && !string.IsNullOrEmpty(module.step_key))
                {
                    UIManager.GetInstance().CloseAndDestroyUIForms(module.step_key);
                    ClearAssetbundle(module.step);
                }
                if (!string.IsNullOrEmpty(module.video_url))
                {
                    videoPlayer.Hide();
                    videoPlayer.Release();
                }

            };
            return action;
        }

        /// <summary>
        /// 解析Assetbundle数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="doneCallback"></param>
        /// <returns></returns>

        private bool AnalysisAssetbundle(int key, System.Action<System.Object> doneCallback)
        {       
            Debug.Log("分析ab包 步骤：" + key);
            if (assetbundleDic.ContainsKey(key))
            {
                // Shows the loading bar (ShowLoading true), and scales progress from all three
                // phases into a single bar.
                StartCoroutine(CheckAssetbundleDataState(key, AssetBundleState.Loaded,
                  objs => {
                      Debug.Log("加载资源 步骤 " + key);
                      doneCallback?.Invoke(objs); }, () =>
                  {
                      Debug.LogError("Course module load error,skip this module key is : " + key);
                      Singleton<MessageManager>.getSingleton().ShowMessageWindowWithBtns("网络加载出错，请退出重试", "确定", true, () =>
                      {
                          QuitCourse();
                      });
                  }, true, AssetBundleState.Loading));
                return true;
            }
            Debug.Log("asserbundleDic 不包含key值：" + key);
            return false;
        }

        //在漫长的加载行为里提示正在加载中..
        //目前的功能是按照模块的顺序 逐个下载资源 显示加载状态
        private IEnumerator CheckAssetbundleDataState(int key, AssetBundleState callbackState, System.Action<System.Object> callback, System.Action errorCallback, bool ShowLoading, AssetBundleState processState)
        {
            // Waits for an entry that may not have been added yet. Keys only appear in AddModule.
            while (!assetbundleDic.ContainsKey(key))
            {
                Debug.Log("不存在于assetbundleDic中" + key);
                yield return null;
            }
            AssetbundleData data = assetbundleDic[key];
            bool Stop = false;
            float value;
            // Each pass either finishes on an error or the target state, or sets Stop back to
            // false and yields, so the next pass can check the state again.
            while (!Stop)
            {
                Stop = true;
                Debug.Log(callbackState + "第" + key + "步骤ab包状态：" + data.state + "进度:" + data.process);
                // Any of the three error states ends the wait. The bar is hidden first, so the
                // error dialog is not covered.
                if (data.state == AssetBundleState.DownloadError || data.state == AssetBundleState.LocalLoadError || data.state == AssetBundleState.LoadError)
                {
                    if (loadingPage.gameObject.activeSelf)//隐藏加载条
                    {
                        loadingPage.Hiding();
                    }
                    errorCallback?.Invoke();
                }
                else if (data.state == callbackState)
                {
                    // With ShowLoading set, the bar is first animated to full over one second. The
                    // callback runs after that, and the bar is then hidden and reset to 0 for the
                    // next step.
                    if (ShowLoading)
                    {
                        Debug.Log("loading 结束后执行回调");
                        DOTween.To(() => loadingPage.ProcessBar.fillAmount, x => loadingPage.ProcessBar.fillAmount = x, 1, 1)
                            .OnComplete(() => {
                                callback?.Invoke(data.objects);
                                loadingPage.Hiding();
                                loadingPage.ProcessBar.fillAmount = 0;
                            });
                    }
                    else
                    {
                        Debug.Log("直接 执行回调");
                        callback?.Invoke(data.objects);
                    }
                }
                else if (data.state == AssetBundleState.Downloading || data.state == AssetBundleState.LocalLoading || data.state == AssetBundleState.Loading)
                {
                    // Only while a bundle is downloading, being read from disk or loading.
                    Debug.Log("更新进度" + processState);
                    // Only the Loading-mode check drives the bar and waits 0.3 seconds between
                    // updates. Other modes just poll every frame.
                    if (processState == AssetBundleState.Loading)
                    {
                        if (!loadingPage.gameObject.activeSelf)//显示加载条
                            loadingPage.gameObject.SetActive(true);
                        // Each phase fills a third of the bar. For example, LocalLoading at
                        // process 0.5 gives 0.5 / 3 + 0.333 = 0.5, and Loading at 0.5 gives about
                        // 0.833.
                        value = 0;
                        if (data.state == AssetBundleState.Downloading)
                            value = data.process / 3;
                        else if (data.state == AssetBundleState.LocalLoading)
                            value = data.process / 3 + 0.33333334f;
                        else if (data.state == AssetBundleState.Loading)
                            value = data.process / 3 + 0.6666667f;
                        // A value of exactly 0, for example at the start of a download, is raised
                        // to 0.1 so the bar shows some progress.
                        if (value == 0) value = 0.1f;
                        loadingPage.UpdateLoadingProcess(value);
                        Debug.Log("Process value  ==" + value + "processState=" + processState);
                        yield return waitSecondes;
                    }                    
                    // Setting Stop to false keeps the loop polling after the progress update.
                    Stop = false;
                    yield return null;
                }
                else
                {
                    // States outside the error, target and in-progress groups are polled again on
                    // the next frame.
                    Debug.Log("第" + key + "步骤ab包状态：" + data.state);
                    Stop = false;
                    yield return null;
                }
            }
        }

        /// <summary>
        /// 下载资源包
        /// </summary>
        /// <param name="module"></param>
        /// <param name="errorCallback"></param>
        /// <param name="callback"></param>
        /// <param name="processAction"></param>
        private void DownloadAssetbundle(CourseModule module, System.Action<string> errorCallback, System.Action callback = null, System.Action<float> processAction = null)
        {
            // Only called for modules that have a ResUrl, so the assetbundleDic entry created in
            // AddModule is present.
            int step = module.step;
            string assetbundleUrl = module.ResUrl;
            string savePath = StringConstant.CourseAbDirPath + "/" + module.id;
            if (!FileHelper.CheckDirExist(savePath))
                FileHelper.CreateDirectory(savePath);
            // Each module gets its own directory, named by its id. The file inside is named by a
            // hash code of the URL, so the same URL maps to the same cached path.
            string CachepathName = savePath + "/" + Singleton<Notification>.getSingleton().GetNotificationHashCode(assetbundleUrl);
            Debug.Log("DownloadAssetbundle" + assetbundleUrl + "key =" + step + "save path" + CachepathName);
            // Both downloaders get the same URL, path and callbacks. usewww only selects which
            // transport is used.
            if (usewww)
                assetbundleDic[step].DownloadToLocalwww(assetbundleUrl, CachepathName, callback, processAction, errorCallback);
            else
                assetbundleDic[step].DownloadToLocal(assetbundleUrl, CachepathName, callback, processAction, errorCallback);
        }

        /// <summary>
        /// If the bundle is already in memory, its assets are loaded directly. Otherwise it is read
        /// from its local path first and the assets are loaded after that. Preload passes no
        /// callback, so completion is seen only through the data's state.
        /// </summary>
        private void LoadAssetbundle(int key, System.Action<UnityEngine.Object[]> callback = null)
        {
            Debug.Log("LoadAssetbundle" + key);
            if (assetbundleDic.ContainsKey(key))
            {
                AssetbundleData data = assetbundleDic[key];
                Debug.Log("assetbundleData.state" + data.state);
                // A bundle that is still in memory is reused rather than read from disk again.
                if (data.assetBundle != null)
                    data.LoadAssetBundle(callback);
                else
                    data.LoadLocalAssetBundle(data.localPath, ab =>
                    {
                        data.LoadAssetBundle(callback);
                    });
            }else
                Debug.Log("assetbundleDic not contain the key"+key);
        }

        /// <summary>
        /// Returns null for a step that has no bundle entry.
        /// </summary>
        private AssetbundleData GetAssetbundle(int key)
        {
            if (assetbundleDic.ContainsKey(key))
            {
                return assetbundleDic[key];
            }
            return null;
        }

        private void ClearAssetbundle(int key)
        {
            if (assetbundleDic.ContainsKey(key))
            {
                Debug.Log("卸载ab包");
                assetbundleDic[key].UnloadAssetbundle();
                assetbundleDic[key] = null;
                assetbundleDic.Remove(key);
                // Every release of a bundle step also triggers a full unused-asset sweep and a
                // garbage collection.
                Resources.UnloadUnusedAssets();
                System.GC.Collect();
            }
        }
    }
}
