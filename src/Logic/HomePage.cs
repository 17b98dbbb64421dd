/*
 * Runs the home screen: Display resets the content to the top, shows the user's name and head
 * image, subscribes to head-image and page-refresh notifications, and starts a loop that polls
 * server time once a second to tick the course cards. Single-finger touches in Update drive a
 * pull-to-refresh: a downward pull that starts with the content at its top moves the content down,
 * and a release at the full pull depth shows a waiting panel and calls ResetHomePage.
 * ResetHomePage sends four independent requests that fill course cards, banners, past courses and
 * an optional pop-up, and queues each picture through LoadTextureOneByOne. Freeze stops only the
 * loop, while Hiding undoes everything Display set up and hides all items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ApplicationManager;
using Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Tool;

namespace Logic
{
    public class HomePage : BaseUIForm
    {
        #region 属性

        public List<GameObject> ResourcesList = new List<GameObject>();

        //用户头像
        public CircleImage UserImage;
        //用户名字
        public Text UserName;
        //设置按钮
        public Button UserIconBtn;

        /// <summary>
        /// Handle of the latest server-time loop started in Display or Redisplay; Freeze and Hiding
        /// stop it through this field.
        /// </summary>
        private Coroutine coroutine;

        //主界面的ScrollView
        public ParentScrollRect MainScrollRect;

        public RectTransform MainContent;

        public GameObject WaitingPopPanel;

        public Text FlashText;

        public Image FlashIcon;

        // 主界面滑动相关参数

        private bool Loading = false;

        /// <summary>
        /// Offset last applied to the content during a pull, never below FlashDis; EndMovingAction
        /// reads it on release to choose between refresh and spring back.
        /// </summary>
        private float movingDis;

        // 移动中
        private bool Moving = false;

        // 移动结束
        private bool mainContentMove = false;

        /// <summary>
        /// Negative pull limit; HomeInit overwrites this starting value with minus the flash text's
        /// height, so a 120-unit text gives -120.
        /// </summary>
        private float FlashDis = -400;

        // 当前手指坐标
        private Vector2 nowFingerPos;

        // 下拉刷新的参数

        // 起始手指的坐标
        private Vector2 startFingerPos;
        /// <summary>
        /// Content position captured when a pull starts; its x is kept while the pull changes only
        /// y.
        /// </summary>
        private Vector2 VerticlePanelPos;
        /// <summary>
        /// Finger offset from where the touch began; a negative y means the finger has moved down
        /// the screen.
        /// </summary>
        private Vector2 delta;

        #endregion

        #region 方法

        public override void Display()
        {
            base.Display();
            HomeInit();
            UpdateUserInfo();
            AddObserver();
            coroutine = StartCoroutine(UpdateWebTime(1f));
        }

        //初始化
        void HomeInit()
        {
            // Negated because pulling down lowers anchoredPosition.y.
            FlashDis = -FlashText.rectTransform.rect.height;
            // Puts the content at its top, which ContentStartMove requires for a pull to count.
            MainContent.anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Does nothing when no user is logged in, leaving the current name, image and button
        /// listeners as they are.
        /// </summary>
        void UpdateUserInfo()
        {
            //设置Icon与nickname
            if (LoginUserManager.getSingleton().User != null)
            {
                // The head image arrives asynchronously, so UserImage is checked inside the
                // callback, when the image is applied.
                LoginUserManager.getSingleton().User.GetUserImg((tex) =>
                {
                    if (UserImage != null)
                        UserImage.sprite = TextureHelper.TransTextureToSprite(tex);
                });

                if (UserName != null)
                    UserName.text = string.Format("{0},  你好", LoginUserManager.getSingleton().User.GetNickName());

                //监听首页 >>> 个人中心
                if (UserIconBtn != null)
                {
                    // Clearing first keeps repeated Display calls from stacking several
                    // OpenUserCenterPage handlers.
                    UserIconBtn.onClick.RemoveAllListeners();
                    UserIconBtn.onClick.AddListener(OpenUserCenterPage);
                }
            }
        }

        /// <summary>
        /// Hiding removes these two registrations with the same handlers.
        /// </summary>
        void AddObserver()
        {
            Notification.getSingleton().AddObserver(GameConstant.USER_HEADIMG_CHANGED, OnHeadImgChanged);
            Notification.getSingleton().AddObserver(GameConstant.HOME_PAGE_REFRESH, ResetHomePage);
        }

        public override void Redisplay()
        {
            base.Redisplay();
            // Refreshes only the nickname; the head image changes through OnHeadImgChanged.
            UserName.text = string.Format("{0},  你好", LoginUserManager.getSingleton().User.GetNickName());
            // Freeze stopped the server time, so the cards' count-down starts ticking again.
            coroutine = StartCoroutine(UpdateWebTime(1f));
        }

        /// <summary>
        /// Unlike Hiding, this keeps observers, listeners and items, so Redisplay only has to
        /// restart the loop.
        /// </summary>
        public override void Freeze()
        {
            base.Freeze();
            Debug.Log("Freeze");
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        public override void Hiding()
        {
            base.Hiding();
            if (UserIconBtn != null)
            {
                UserIconBtn.onClick.RemoveAllListeners();
            }
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            Notification.getSingleton().RemoveObserver(GameConstant.USER_HEADIMG_CHANGED, OnHeadImgChanged);
            Notification.getSingleton().RemoveObserver(GameConstant.HOME_PAGE_REFRESH, ResetHomePage);
            RecycleItems();
        }

        void Update()
        {
            // With two or more fingers, or in the Stationary and Canceled phases, no pull step
            // runs.
            if (Input.touchCount == 1)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    ContentStartMove(Input.GetTouch(0).position);
                }
                else if(Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    ContentMoving(Input.GetTouch(0).position);
                }
                else if(Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    ContentEndMove();
                }
            }
        }

        // 开始
        private void ContentStartMove(Vector2 startPos)
        {
            startFingerPos = startPos;
            // Only a pull that starts with the content at its top refreshes the page.
            mainContentMove = !Loading && MainContent.anchoredPosition.y <= 0;
        }

        public void OnMainScrollValueChanged(Vector2 delta)
        {
        }

        // 移动中
        private void ContentMoving(Vector2 curPos)
        {
            nowFingerPos = curPos;
            delta = nowFingerPos - startFingerPos;
            // Only movement below the start point pulls; the first such move records the content
            // position, and every pull move repositions it.
            if (mainContentMove && delta.y < 0)
            {
                if (!Moving)
                {
                    Moving = true;
                    StartMovingAction();
                }
                MoveingAction(delta);
            }
        }

        // 移动结束
        private void ContentEndMove()
        {
            // EndMovingAction runs only if this gesture actually pulled; mainContentMove is
            // cleared either way, so the next touch re-checks the content position.
            if (Moving)
            {
                Moving = false;
                EndMovingAction();
            }
            mainContentMove = false;
        }

        /// <summary>
        /// 开始移动的一次行为
        /// </summary>
        void StartMovingAction()
        {
            // Captured once per gesture, so the pull is measured from where the content sat when
            // it began.
            VerticlePanelPos = MainContent.anchoredPosition;
        }

        /// <summary>
        /// 移动过程中多次调用
        /// </summary>
        void MoveingAction(Vector2 delta)
        {
            // The content follows the finger down, at most the flash text's height.
            movingDis = Mathf.Max(delta.y, FlashDis);
            // With FlashDis -120, a finger 50 down puts the content at y -50, and one 200 down
            // holds it at -120.
            MainContent.anchoredPosition = new Vector2(VerticlePanelPos.x, movingDis);
        }

        /// <summary>
        /// 结束移动的一次行为
        /// </summary>
        void EndMovingAction()
        {
            // A pull down the whole flash height refreshes; a shorter one springs back.
            if (movingDis <= FlashDis)
            {
                // StartRefresh sets Loading before the requests go out, so the course response can
                // close the waiting panel.
                StartRefresh();
                ResetHomePage(null);
            }
            else
            {
                MainContent.DOAnchorPosY(0, 0.3f);
            }
        }

        //刷新
        void StartRefresh()
        {
            // Parks the content at half the pull depth, y -60 for FlashDis -120, while the icon
            // fades in.
            MainContent.DOAnchorPosY(FlashDis / 2, 0.3f);
            FlashText.text = "正在刷新...";
            FlashIcon.DOFade(1, 0.3f);
            ShowLoadingPopPanel();
        }

        /// <summary>
        /// The four requests complete independently; only the course response, on success, another
        /// code or an error, closes the waiting panel. The parameter is ignored, so this serves as
        /// a notification handler and can be called directly with null.
        /// </summary>
        void ResetHomePage(object o)
        {
            HttpWrapper.getSingleton().GetHomePageCourse(msg =>
            {
                if (msg.code == "200")
                {
                    var datas = new DataManager.CourseDatas(msg.result);
                    // Cards come from the first HomeScrollRect under this page, inactive ones
                    // included; the card count, not the data count, bounds the loop.
                    List<HomeCourseItem> items = GetComponentInChildren<HomeScrollRect>(true).itemsList;
                    for (int i = 0; i < items.Count; i++)
                    {
                        HomeCourseItem item = items[i];
                        // With 5 cards and 3 courses, cards 0 to 2 are filled and cards 3 and 4
                        // hidden; courses beyond the card count are not shown.
                        if (i < datas.dataList.Count)
                        {
                            // A user who owns no lesson yet (class_count 0) is asked to buy every card.
                            item.UpdateItem(datas.dataList[i], i, datas.Count == 0);
                            // item is declared inside the loop, so each closure sets the poster of
                            // its own card even when textures arrive later.
                            LoadTextureOneByOne("HomePage", datas.dataList[i].PictureUrl, tex => item.Poster.texture = tex);
                        }
                        else
                        {
                            item.Hide();
                        }
                    }
                }
                // Closed for a non-200 code too, so a failed refresh still ends the waiting state.
                if (Loading)
                {
                    CloseLoadingPopPanel();
                }
            }, err =>
            {
                if (Loading)
                {
                    CloseLoadingPopPanel();
                }
            });
            HttpWrapper.getSingleton().GetHomeBanner(msg =>
            {
                if (msg.code == "200")
                {
                    var banners = new DataManager.CourseBanner(msg.result);
                    // Searching with includeInactive true also finds banners hidden earlier, so
                    // they can be filled again.
                    BannerItem[] items = GetComponentsInChildren<BannerItem>(true);
                    for (int i = 0; i < items.Length; i++)
                    {
                        BannerItem item = items[i];
                        if (i < banners.dataList.Count)
                        {
                            item.UpdateItem(banners.dataList[i]);
                            LoadTextureOneByOne("HomePage", banners.dataList[i].PictureUrl, tex => item.Poster.texture = tex);
                        }
                        else
                        {
                            item.Hide();
                        }
                    }
                }
            }, null);
            HttpWrapper.getSingleton().GetPastCourse(msg =>
            {
                if (msg.code == "200")
                {
                    var pasts = new DataManager.PastCourseDatas(msg.result);
                    PastItem[] items = GetComponentsInChildren<PastItem>(true);
                    for (int i = 0; i < items.Length; i++)
                    {
                        PastItem item = items[i];
                        if (i < pasts.Count)
                        {
                            item.UpdateItem(pasts.dataList[i]);
                            LoadTextureOneByOne("HomePage", pasts.dataList[i].PictureUrl, tex => item.Poster.texture = tex);
                        }
                        else
                        {
                            item.Hide();
                        }
                    }
                }
            }, null);
            HttpWrapper.getSingleton().GetHomeInfo(msg =>
            {
                if (msg.code == "200")
                {
                    // A non-zero type opens HomePopWindow with the type, repeat count and URL,
                    // which choose its message and submit action.
                    var info = new DataManager.HomeInfoData(msg.result);
                    // Type 0 means no pop-up.
                    if (info.PopWindowType != 0)
                    {
                        ((HomePopWindow)UIManager.GetInstance().ShowAndGetUIForm(UIConstant.HomePopWindow)).ShowNSwitchMsg(info.PopWindowType, info.PopWindowTimes, info.PopUrl);
                    }
                }
            }, null);
        }

        void OnHeadImgChanged(object o)
        {
            // The notification payload must be a Texture2D, or the cast throws; the sprite spans
            // the whole texture with a centred pivot.
            Texture2D tex = (Texture2D)o;

            //UGUI中Image的大小会影响到Sprite的大小
            Vector2 size = UserImage.rectTransform.rect.size;
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            UserImage.sprite = sprite;
        }

        IEnumerator UpdateWebTime(float duration)
        {
            // Requests server time at once and then once every duration seconds, checking
            // activeSelf before each request.
            while (gameObject.activeSelf)
            {
                GetWebTimeSpan();
                yield return new WaitForSeconds(duration);
            }
        }

        /// <summary>
        /// 通过请求Web服务器获取服务器当前时间
        /// </summary>
        void GetWebTimeSpan()
        {
            // Hidden cards are skipped, so only cards holding course data update their
            // count-downs.
            HttpWrapper.getSingleton().GetTimeSpan(timeSpan =>
            {
                // The cards' count-downs follow the server time.
                foreach (HomeCourseItem item in GetComponentInChildren<HomeScrollRect>(true).itemsList)
                {
                    if (item.gameObject.activeSelf)
                    {
                        item.UpdateTime(true);
                    }
                }
            });
        }

        void OpenUserCenterPage()
        {
            UIManager.GetInstance().ShowUIForms(UIConstant.UserCenterPage);
        }

        void RecycleItems()
        {
            foreach (HomeCourseItem item in GetComponentInChildren<HomeScrollRect>(true).itemsList)
            {
                item.Hide();
            }
            foreach (BannerItem item in GetComponentsInChildren<BannerItem>(true))
            {
                item.Hide();
            }
            foreach (PastItem item in GetComponentsInChildren<PastItem>(true))
            {
                item.Hide();
            }
        }

        /// <summary>
        /// 加载图片，加载之前检查缓存，存在直接返回，不存在创建加载缓存入栈等待加载
        /// </summary>
        /// <param name="stackKey"></param>
        /// <param name="picUrl"></param>
        /// <param name="wwwCallback"></param>
        void LoadTextureOneByOne(string stackKey, string picUrl, Action<Texture2D> wwwCallback)
        {
            // A blank URL or key queues nothing, so wwwCallback never runs and the poster keeps
            // its current texture.
            if (!string.IsNullOrEmpty(picUrl) && !string.IsNullOrEmpty(stackKey))
            {
                // The queued action gets a completion callback from PoolManager and calls it once
                // on each path: cache hit, download or failure.
                Action<Action> action = callback =>
                {
                    // The cache is checked when the action runs, not when it is queued, so a later
                    // load of a URL finds the texture an earlier finished load cached.
                    if (CacheManager.getSingleton().GetCache<Texture2D>(picUrl) == null)
                    {
                        HttpWrapper.getSingleton().DownloadTexture(picUrl, (tex) =>
                        {
                            // The texture is applied and cached before completion is signalled.
                            wwwCallback(tex);
                            CacheManager.getSingleton().AddCache<Texture2D>(picUrl, tex);
                            callback();
                        }, 512, 512, (err) =>
                        {
                            Debug.Log("首页逐步加载图片失败，跳过并重新尝试");
                            callback();
                            // After signalling completion, a failure queues the same load again
                            // under stackKey, which repeats as long as downloads fail.
                            LoadTextureOneByOne(stackKey, picUrl, wwwCallback);
                        }, 3, 30f);
                    }
                    else
                    {
                        Texture2D texCache = CacheManager.getSingleton().GetCache<Texture2D>(picUrl);
                        wwwCallback(texCache);
                        callback();
                    }
                };
                PoolManager.getSingleton().AddAction(stackKey, action);
            }
        }

        // 显示等待界面
        void ShowLoadingPopPanel()
        {
            // While Loading is true, ContentStartMove refuses new pulls.
            Loading = true;
            WaitingPopPanel.SetActive(true);
        }

        // 关闭等待界面
        void CloseLoadingPopPanel()
        {
            // Undoes StartRefresh: clears the flash text, hides the panel and tweens the content
            // back to the top over 0.5 s.
            Loading = false;
            FlashText.text = string.Empty;
            WaitingPopPanel.SetActive(false);
            MainContent.DOAnchorPosY(0, 0.5f);
        }

        #endregion
    }
}
