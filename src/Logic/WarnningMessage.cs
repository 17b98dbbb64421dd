/*
 * Carries the content of a warning window: its text, how long it stays, up to two buttons, each
 * with a caption, a close-on-click flag and a callback, and whether a close button shows. Every
 * constructor ends in the first one, which only copies its arguments.
 */
using System;

namespace Logic
{
    /// <summary>
    /// 提示类型，值为提示窗口自动关闭前停留的秒数
    /// </summary>
    public enum WarnningType
    {
        /// <summary>
        /// The value is the wait in seconds: through the WarnningType constructor, Normal gives
        /// waitSecond 3.
        /// </summary>
        Normal = 3
    }

    /// <summary>
    /// 警告窗口的消息：文字、自动关闭的秒数、至多两个按钮和关闭按钮
    /// </summary>
    public class WarnningMessage
    {
        public string ShowMessage;
        public int waitSecond;
        public string btn1Text;
        public bool btn1ClickClose;
        public Action btn1CallBack;
        public string btn2Text;
        public bool btn2ClickClose;
        public Action btn2CallBack;
        public bool showCloseBtn;

        /// <summary>
        /// The defaults give no wait, no button texts, buttons that close when clicked, no
        /// callbacks and no close button.
        /// </summary>
        public WarnningMessage(string msg, int second = 0, string text1 = null, bool click1Close = true, Action cb1 = null,
            string text2 = null, bool click2Close = true, Action cb2 = null, bool showCloseBtn = false)
        {
            ShowMessage = msg;
            waitSecond = second;
            btn1Text = text1;
            btn1ClickClose = click1Close;
            btn1CallBack = cb1;
            btn2Text = text2;
            btn2ClickClose = click2Close;
            btn2CallBack = cb2;
            this.showCloseBtn = showCloseBtn;
        }

        /// <summary>
        /// Takes every argument without defaults and casts the type to int for the wait.
        /// </summary>
        public WarnningMessage(string msg, WarnningType type, string text1, bool click1Close, Action cb1,
            string text2, bool click2Close, Action cb2, bool showCloseBtn)
            : this(msg, (int)type, text1, click1Close, cb1, text2, click2Close, cb2, showCloseBtn)
        {
        }

        /// <summary>
        /// 确认按钮和可选的取消按钮
        /// </summary>
        public WarnningMessage(string msg, string okStr, Action okAction, string cancelStr = null, Action cancelAction = null)
            : this(msg, 0, okStr, true, okAction, cancelStr, true, cancelAction)
        {
        }
    }
}
