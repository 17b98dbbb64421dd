/*
 * Plays one course video from a URL through an AVPro MediaPlayer and keeps it going through
 * buffering, errors, pauses and app suspension. SetVideoUrl opens the media without autoplay, and
 * the player's events then drive the flow. Ready metadata, or the finished seek when a resume
 * point exists, marks the media ready. LateCheck then starts it only if Play was the last
 * requested operation, and each Started event launches a coroutine that polls the position every
 * 0.1 s. Errors and detected stalls show a dialog whose OK button starts a retry loop: it waits
 * for a usable network and reopens the same URL at the saved position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ApplicationManager;
using System.Collections;
using Core;
using DG.Tweening;
using RenderHeads.Media.AVProVideo;
using UnityEngine.UI;

namespace Logic
{
    /// <summary>
    /// 课程视频页面
    /// </summary>
    public class CourseVideoPage : BaseUIForm
    {
        public RawImage VideoTexture;

        public MediaPlayer mediaPlayer;

        public WarnningWindow MediaWarnningWindow;

        public Button ExitBtn;

        /// <summary>
        /// Keeps ErrorProcess looping; it is cleared there once the network check passes and also
        /// whenever the observer coroutine restarts.
        /// </summary>
        private bool PlayingError;

        private string mediaUrl;

        private Coroutine playingCoroutine;

        /// <summary>
        /// The last requested operation. LateCheck and the app-resume handler read it to decide
        /// whether to start the player once it can play, and Hide and Release set it to Pause so a
        /// later ready event does not start the video.
        /// </summary>
        private VideoOperation LastVideoOperation = VideoOperation.Pause;

        /// <summary>
        /// The last observed position in milliseconds, reset to 0 by SetVideoUrl. When it is above
        /// 0, the MetaDataReady handler seeks here after a reopen, so a retry resumes instead of
        /// starting over.
        /// </summary>
        private float CurMSecond = 0;

        /// <summary>
        /// While false, Play and OperateVideo only record the request and leave starting playback
        /// to LateCheck. ErrorProcess clears it before reopening.
        /// </summary>
        private bool metaDataReady = false;

        private int sameSecondTimes = 0;

        private Coroutine ErrorCoroutine;

        // Use this for initialization
        void Start()
        {
            // Start runs once, so this single registration feeds every player event into
            // MediaEventHandler for the component's lifetime.
            mediaPlayer.Events.AddListener(MediaEventHandler);
            VideoTexture.color = Color.black;
        }

        /// <summary>
        ///  界面显示时
        /// </summary>
        public override void Display()
        {
            Debug.Log("display");
            base.Display();
            if (ExitBtn != null)
            {
                // Clearing first keeps repeated Display calls from stacking several exit handlers
                // on the button.
                ExitBtn.onClick.RemoveAllListeners();
                ExitBtn.onClick.AddListener(OnExitBtnClicked);
            }
            MediaWarnningWindow.Hiding();
            // The subscription is added here and in Redisplay and removed in Freeze and Hiding, so
            // play and pause requests are handled only while the page is shown.
            Notification.getSingleton().AddObserver(GameConstant.COURSE_VIDEO_OPERATION, OperateVideo);
        }

        /// <summary>
        ///  界面重新显示时
        /// </summary>
        public override void Redisplay()
        {
            Debug.Log("Redisplay");
            base.Redisplay();
            Notification.getSingleton().AddObserver(GameConstant.COURSE_VIDEO_OPERATION, OperateVideo);
        }

        /// <summary>
        ///  界面冻结时
        /// </summary>
        public override void Freeze()
        {
            Debug.Log("Freeze");
            base.Freeze();
            Notification.getSingleton().RemoveObserver(GameConstant.COURSE_VIDEO_OPERATION, OperateVideo);
        }

        // <summary>
        /// 界面隐藏时
        /// </summary>
        public override void Hiding()
        {
            base.Hiding();
            Notification.getSingleton().RemoveObserver(GameConstant.COURSE_VIDEO_OPERATION, OperateVideo);
        }

        /// <summary>
        /// 设置url
        /// </summary>
        /// <param name="url"></param>
        public void SetVideoUrl(string url)
        {
            mediaUrl = url;
            // With the position at 0, the MetaDataReady handler marks the new media ready instead
            // of seeking, so it starts from the beginning.
            CurMSecond = 0;
            GetPlayerPoint();
            mediaPlayer.m_ResampleBufferSize = 10;
            mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, url, false);
        }

        public void SetSpeed()
        {
            ;
        }

        private void DoUpdateVideoProcess()
        {
            //当前视频进度
            var curTime = mediaPlayer.Control.GetCurrentTimeMs();
            //视频总时间
            var durationTime = mediaPlayer.Info.GetDurationMs() / 1000;
            // PlayerObserver calls this every 0.1 s, so the counter measures how long the position
            // has stayed frozen; 101 unchanged ticks is about ten seconds.
            if (curTime == CurMSecond)
            {
                sameSecondTimes++;
            }
            else
            {
                CurMSecond = curTime;
                sameSecondTimes = 0;
            }
            // The position is converted from milliseconds to seconds before it is posted.
            Notification.getSingleton().Post(GameConstant.COURSE_VIDEO_CURRENT_TIME, curTime / 1000);
            ///网络速度正常 但视频被卡住（约10秒）
            if (sameSecondTimes > 100 && CurMSecond > 0)
            {
                Debug.Log(CurMSecond);
                // Counted again from here, so one stall reports once and does not cancel the retry.
                sameSecondTimes = 0;
                ErrorReceived(mediaPlayer, ErrorCode.None);
            }
        }

        /// <summary>
        /// 暂停或播放视频
        /// </summary>
        /// <param name="operation"></param>
        private void OperateVideo(object operation)
        {
            Debug.Log("operationer" + operation + "type =" + operation.GetType());
            // The payload is cast to string, so the sender must post "1" to play or "0" to pause;
            // any other string is ignored.
            switch ((string)operation)
            {
                case "1":
                    // Recorded as Play() does, so a reopen or a return to the foreground resumes it;
                    // before the metadata is ready LateCheck starts it.
                    LastVideoOperation = VideoOperation.Play;
                    if (metaDataReady)
                        mediaPlayer.Control.Play();
                    break;
                case "0":
                    Pause();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 开始显示监控协程
        /// </summary>
        private void StartPlayingCoroutine()
        {
            // Playback has started, so clearing the flag ends a retry loop that is still running
            // after its current wait.
            PlayingError = false;
            if (playingCoroutine != null)
            {
                // Only one observer runs at a time; this keeps two loops from advancing the stall
                // counter together.
                StopCoroutine(playingCoroutine);
            }
            playingCoroutine = StartCoroutine(PlayerObserver());
        }

        /// <summary>
        /// 播放完成
        /// </summary>
        private void PlayFinished()
        {
            DeletePlayerPoint();
            Debug.Log("PlayFinished");
            mediaPlayer.Stop();
            StopCoroutine(playingCoroutine);
            Debug.Log("VIdeoHide");
            CourseManager.GetInstance().OnModuleComplete();
        }

        public void Play()
        {
            Show();
            Debug.Log("播放");
            if (metaDataReady)
                mediaPlayer.Play();
            else
                Debug.Log("metaDataReady not true");
            // This is recorded even when the media is not ready yet, so LateCheck starts playback
            // when the ready event arrives.
            LastVideoOperation = VideoOperation.Play;
        }

        private void Pause()
        {
            SavePlayerPoint();
            LastVideoOperation = VideoOperation.Pause;
            mediaPlayer.Pause();
        }

        private IEnumerator PlayerObserver()
        {
            WaitForSeconds waitForSec = new WaitForSeconds(0.1f);
            // The loop ends by itself once the player stops playing, for example on pause or
            // finish. The next Started event must therefore start a new observer to resume
            // tracking.
            while (mediaPlayer.Control.IsPlaying())
            {
                DoUpdateVideoProcess();
                yield return waitForSec;
            }
        }

        /// <summary>
        /// 延迟检查操作
        /// </summary>
        private void LateCheck()
        {
            // Called on FirstFrameReady, MetaDataReady and FinishedSeeking. It plays only when
            // Play was the last request, so a pause made while loading is kept.
            if (LastVideoOperation == VideoOperation.Play)
            {
                Debug.Log("LastVideoOperation = play");
                mediaPlayer.Play();
            }
            else
            {
                Debug.Log("LastVideoOperation = Pause");
            }
        }

        /// <summary>
        /// 播放事件
        /// </summary>
        /// <param name="player"></param>
        /// <param name="eventType"></param>
        /// <param name="errorCode"></param>
        private void MediaEventHandler(MediaPlayer player, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
        {
            switch (eventType)
            {
                case MediaPlayerEvent.EventType.Closing:
                    Debug.Log("关闭播放器触发");
                    HideLoadingWindow();
                    break;

                case MediaPlayerEvent.EventType.Error:
                    Debug.Log("报错误时触发");
                    ErrorReceived(player, errorCode);
                    break;

                case MediaPlayerEvent.EventType.FirstFrameReady:
                    Debug.Log("准备完触发");
                    HideLoadingWindow();
                    LateCheck();
                    break;

                case MediaPlayerEvent.EventType.MetaDataReady:
                    Debug.Log("媒体数据准备准备中触发");
                    // A saved position above 0 means a reopen after an error. Seeking there first
                    // defers readiness to FinishedSeeking, so playback resumes at that point
                    // instead of from zero.
                    if (CurMSecond > 0)
                    {
                        mediaPlayer.Control.Seek(CurMSecond);
                    }
                    else
                    {
                        Debug.Log("准备播放");
                        metaDataReady = true;
                        LateCheck();
                    }

                    break;

                case MediaPlayerEvent.EventType.ReadyToPlay:
                    Debug.Log("准备去播放触发");
                    break;

                case MediaPlayerEvent.EventType.Started:
                    Debug.Log("开始播放触发");
                    // Each start, including a resume after a pause, needs a fresh observer because
                    // the previous one exits when playback stops.
                    StartPlayingCoroutine();
                    HideLoadingWindow();
                    break;

                case MediaPlayerEvent.EventType.FinishedPlaying:
                    Debug.Log("播放完成触发");
                    PlayFinished();
                    break;

                case MediaPlayerEvent.EventType.StartedBuffering:
                    Debug.Log("开始缓冲");
                    ShowLoadingWindow("正在缓冲...");
                    break;

                case MediaPlayerEvent.EventType.FinishedBuffering:
                    Debug.Log("结束缓冲");
                    HideLoadingWindow();
                    break;

                case MediaPlayerEvent.EventType.Stalled:
                    Debug.Log("卡顿");
                    ShowLoadingWindow("正在缓冲...");
                    break;

                case MediaPlayerEvent.EventType.Unstalled:
                    Debug.Log("结束卡顿");
                    HideLoadingWindow();
                    break;

                case MediaPlayerEvent.EventType.StartedSeeking:
                    Debug.Log("开始搜索");
                    break;

                case MediaPlayerEvent.EventType.FinishedSeeking:
                    Debug.Log("结束搜索");
                    HideLoadingWindow();
                    // This completes the resume path begun in MetaDataReady: the media counts as
                    // ready only once the seek is done.
                    metaDataReady = true;
                    LateCheck();
                    break;

                case MediaPlayerEvent.EventType.ResolutionChanged:
                    Debug.Log("分辨率变化");
                    HideLoadingWindow();
                    break;

                case MediaPlayerEvent.EventType.SubtitleChange:
                    Debug.Log("字幕变换");
                    break;

                default:
                    Debug.Log(eventType);
                    HideLoadingWindow();
                    break;
            }
        }

        private void ShowLoadingWindow(string msg)
        {
            SavePlayerPoint();
            MediaWarnningWindow.ShowWarningPanel(new WarnningMessage(msg));
        }

        private void HideLoadingWindow()
        {
            MediaWarnningWindow.Hiding();
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            Debug.Log("video player release");
            LastVideoOperation = VideoOperation.Pause;
            mediaPlayer.Stop();
            mediaPlayer.CloseVideo();
            if (playingCoroutine != null)
            {
                StopCoroutine(playingCoroutine);
            }
            // A retry still waiting for the network would open the released video again.
            if (ErrorCoroutine != null)
            {
                StopCoroutine(ErrorCoroutine);
            }
        }

        public void Hide()
        {
            Debug.Log("video player Hide");
            // Unlike Release, this keeps the video open and only makes the page transparent and
            // click-through, so Show or Play can bring it back.
            LastVideoOperation = VideoOperation.Pause;
            if (playingCoroutine != null)
            {
                StopCoroutine(playingCoroutine);
            }
            CheckCanvasGroup();
            _CanvasGroup.alpha = 0;
            _CanvasGroup.blocksRaycasts = false;
            HideLoadingWindow();
        }

        public void Show()
        {
            CheckCanvasGroup();
            _CanvasGroup.alpha = 1;
            _CanvasGroup.blocksRaycasts = true;
        }

        private void ErrorReceived(MediaPlayer player, ErrorCode errorCode)
        {
            // A new error cancels any retry already running, so at most one ErrorProcess loop
            // exists.
            if (ErrorCoroutine != null)
            {
                StopCoroutine(ErrorCoroutine);
            }
            Debug.LogError(errorCode);
            string errorInfo = string.Empty;
            switch (errorCode)
            {
                case ErrorCode.None:
                    errorInfo = "网络出错，请重试";
                    break;
                case ErrorCode.LoadFailed:
                    errorInfo = "加载失败，请检查网络";
                    break;
                case ErrorCode.DecodeFailed:
                    errorInfo = "视频解析出错，请重试";
                    // A decode failure moves the resume point 2500 ms forward, so the reopen seeks
                    // past it; for example, a failure seen at 40000 ms resumes at 42500 ms.
                    CurMSecond += 2500;
                    break;
                default:
                    errorInfo = "网络出错，请重试";
                    break;
            }

            MediaWarnningWindow.ShowWarningPanel(new WarnningMessage(errorInfo, okStr: "确定", okAction: () =>
            {
                // The retry starts only when the user presses OK, not when the error is shown.
                ErrorCoroutine = StartCoroutine(ErrorProcess());
            }));
        }

        private IEnumerator ErrorProcess()
        {
            Debug.Log("ErrorProcess");
            PlayingError = true;
            var ping = 0;
            var waitFor1Sec = new WaitForSeconds(1.0f);
            var waitFor10Sec = new WaitForSeconds(10.0f);
            while (PlayingError)
            {
                ping = HttpWrapper.getSingleton().GetNetworkPing();
                // The video is reopened only when a network is available and the ping is below
                // 800. Otherwise the loop shows the loading window and checks again each second.
                if (Tool.NetworkHelper.CheckNetwork() && ping < 800)
                {
                    Debug.Log("网络正常，开始播放");
                    PlayingError = false;
                    // Cleared so that Play and OperateVideo defer to LateCheck until the reopened
                    // media reports ready again.
                    metaDataReady = false;
                    mediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, mediaUrl, false);
                    // PlayingError is already cleared, so the loop ends after this ten-second wait
                    // and the loading window is hidden.
                    yield return waitFor10Sec;
                }
                else
                {
                    Debug.Log("网络太慢继续等待 Ping:" + ping);
                    ShowLoadingWindow("正在加载...");
                    yield return waitFor1Sec;
                }
            }
            HideLoadingWindow();
            yield break;
        }

        private void OnExitBtnClicked()
        {
            // The video pauses while the confirmation dialog is open; Cancel resumes it through
            // Play, which also marks Play as the last request.
            Pause();
            MediaWarnningWindow.ShowWarningPanel(new WarnningMessage("是否确认退出当前课程？", okStr: "退出", okAction: () =>
            {
                VideoTexture.color = Color.black;
                CourseManager.GetInstance().QuitCourse();
            }, cancelStr: "取消", cancelAction: () =>
              {
                  Play();
              }));
        }

        /// <summary>
        /// 应用暂停运行时处理
        /// </summary>
        /// <param name="pause"></param>
        private void OnApplicationPause(bool pause)
        {
            if (mediaPlayer != null)
            {
                Debug.Log("OnApplicationPause");

                if (pause)
                {
                    SavePlayerPoint();
                }
                else if (LastVideoOperation == VideoOperation.Play)
                {
                    // The scale tween on the exit button only delays resuming playback by three
                    // seconds; the button ends at scale 1.
                    ExitBtn.transform.DOScale(1, 3).OnComplete(() =>
                    {
                        mediaPlayer.Play();
                    });
                }
            }
        }

        /// <summary>
        /// 保存播放记录
        /// </summary>
        /// <returns></returns>
        private void SavePlayerPoint()
        {
            ;
        }

        /// <summary>
        /// 获取播放记录
        /// </summary>
        /// <returns></returns>
        private void GetPlayerPoint()
        {
            ;
        }

        private void DeletePlayerPoint()
        {
            ;
        }

    }
}
