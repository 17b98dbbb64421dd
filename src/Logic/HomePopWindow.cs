/*
 * Pop-up over the home page that shows one of several fixed messages, chosen by a type and a
 * repeat count. Display resets it: both buttons only close the window, both texts are cleared and
 * line spacing returns to 1. ShowNSwitchMsg then writes the message and the button label from
 * values of the home-info response, and for types 2 and 5 adds a second submit handler that opens
 * another page once the close handler has run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Core;

namespace Logic
{
    public class HomePopWindow : BaseUIForm
    {
        #region 属性

        public Button SubmitBtn;

        public Text SubmitText;

        public Button CloseBtn;

        public Text MsgText;

        #endregion

        #region 方法

        public override void Display()
        {
            base.Display();
            // Clearing before adding leaves only the close handler, so a submit handler added by
            // an earlier ShowNSwitchMsg does not carry over.
            CloseBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.AddListener(OnCloseBtnClicked);
            SubmitBtn.onClick.RemoveAllListeners();
            SubmitBtn.onClick.AddListener(OnCloseBtnClicked);
            MsgText.text = string.Empty;
            SubmitText.text = string.Empty;
            // Restores the spacing that two of the type-2 messages lower to 0.8.
            MsgText.lineSpacing = 1;
        }

        public override void Hiding()
        {
            base.Hiding();
        }

        /// <summary>
        /// 显示网络请求结果传递过来的消息
        /// 0,关闭弹窗
        /// 1,建议下载平板版本
        /// 2,预约固定时间
        /// 3,顺延课程
        /// 4,体验课缺席
        /// 5,体验课程结束调查问卷
        /// </summary>
        public void ShowNSwitchMsg(int msgType, int times, object param = null)
        {
            // Type 0 closes the window at once; a type outside 0 to 5 matches no case and leaves
            // the texts that Display cleared.
            switch (msgType)
            {
                case 0:
                    OnCloseBtnClicked();
                    break;
                case 1:
                    MsgText.text = "<size=30><color=#80C2FC>为了达到更好的上课效果,我们建议您打开平板电脑,前往应用商店下载\n#大科学HD版#</color></size>";
                    SubmitText.text = "好啊";
                    break;
                case 2:
                    // A count other than 1 to 3 leaves the message empty while the button label is
                    // still set.
                    switch (times)
                    {
                        case 1:
                            MsgText.text = "<size=60><color=#80C2FC>每天一节课</color></size>\n<size=40><color=#B3E5FD>让孩子领跑未来</color></size>";
                            break;
                        case 2:
                            MsgText.lineSpacing = 0.8f;
                            MsgText.text = "<size=46><color=#80C2FC>超过95%的同学都选择</color></size>\n\n<size=36><color=#B3E5FD>每周固定时间上课，是否现在立即预约固定时间的课程？</color></size>";
                            break;
                        case 3:
                            MsgText.lineSpacing = 0.8f;
                            MsgText.text = "<size=44><color=#80C2FC>研究表明</color></size>\n\n<size=34><color=#B3E5FD>每周固定上课时间，能提高\n孩子的学习效率，是否固定\n时间上课？</color></size>";
                            break;
                    }
                    SubmitText.text = "预约固定时间";
                    // Added after the close handler, so one click closes the window and then opens
                    // ReservationFixedCoursesPage.
                    SubmitBtn.onClick.AddListener(() =>
                    {
                        UIManager.GetInstance().ShowUIForms(UIConstant.ReservationFixedCoursesPage);
                    });
                    break;
                case 3:
                    // A count other than 1 or 2 likewise leaves the message empty.
                    switch (times)
                    {
                        case 1:
                            MsgText.text = "<color=#80C2FC><size=38>Hi!上节课没有见到你呢!</size>\n\n<size=34>所以Kimi帮你顺延了课时哦\n快谢谢我吧!</size></color>";
                            break;
                        case 2:
                            MsgText.text = "<color=#80C2FC><size=38>Hi!你居然又缺席了!</size>\n\n<size=34>Kimi又帮你顺延了课时哦!\n下次一定要记得提前取消哦~</size></color>";
                            break;
                    }
                    SubmitText.text = "我知道了";
                    break;
                case 4://体验课程-缺席
                    MsgText.text = "<color=#80C2FC><size=38>Hi!体验课没有见到你哦!</size>\n\n<size=32>Kimi为你保留了课程\n你可以立即重新发起预约完成体验课\nKimi等你哟!</size></color>";
                    SubmitText.text = "我知道了";
                    break;
                case 5://体验课程结束调查问卷
                    MsgText.text = "<color=#80C2FC><size=38>感谢体验!</size>\n\n<size=32>我们为你准备了3个小问题，希望听到你的反馈</size></color>";
                    SubmitText.text = "进入";
                    SubmitBtn.onClick.AddListener(() =>
                    {
                        UIManager.GetInstance().ShowUIForms(UIConstant.WebViewPage);
                        // param is cast to string, so it must be text or null; HomePage passes
                        // PopUrl from the home-info response.
                        Notification.getSingleton().Post(GameConstant.SHOW_WEB_VIEW_OF_URL, new string[] { "问卷调查", (string)param, "1", "1" });
                    });
                    break;
            }
        }

        void OnCloseBtnClicked()
        {
            // Uses the same constant HomePage uses to show this window.
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.HomePopWindow);
        }

        #endregion
    }
}
