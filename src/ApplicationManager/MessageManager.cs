/*
 * Opens the warning or selection window through UIManager and then posts a WarnningMessage under
 * GameConstant.WARNNING_WINDOW_SHOW. Each show call therefore opens a form first and then sends a
 * notification carrying the text, button labels, close flags and callbacks. The selection window
 * is announced with the same event id as the plain one. Closing goes back through UIManager's
 * CloseOrReturnUIForms for the matching form.
 */
using System;
using Core;
using Logic;

namespace ApplicationManager
{
    /// <summary>
    /// 提示类型：NoTouch 为没有按钮的提示
    /// </summary>
    public enum TipType
    {
        NoTouch
    }

    public class MessageWindow
    {
        /// <summary>
        /// 窗口类型：CONFIRM 为带"确定"按钮的提示
        /// </summary>
        public enum EType
        {
            CONFIRM
        }
    }

    public class MessageManager : Singleton<MessageManager>
    {
        /// <summary>
        /// msgStr, second and callback go straight into WarnningMessage as its text, second and
        /// cb1, so with the defaults this is a bare message with no callback.
        /// </summary>
        public void ShowMessageWindow(string msgStr, int second = 0, Action callback = null)
        {
            UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
            var wm = new WarnningMessage(msgStr, second, cb1:callback);
	         Notification.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, wm);
        }

	    /// <summary>
	    /// type is not read, so this behaves exactly like ShowMessageWindow(msgStr) with second 0
	    /// and no callback.
	    /// </summary>
	    public void ShowMessageWindow(string msgStr, TipType type)
	    {
		    ShowMessageWindow(msgStr);
	    }

	    /// <summary>
	    /// Builds a one-button window labelled 确定 with click1Close true and callback as cb1; type
	    /// is not read.
	    /// </summary>
	    public void ShowMessageWindow(string msgStr, MessageWindow.EType type, Action callback)
	    {
		    ShowMessageWindowWithBtns(msgStr, "确定", true, callback);
	    }

	    public void ShowMessageWindowWithBtns(string msgStr, string text1, bool click1Close, Action cb1 = null, string text2 = null, bool click2Close = true, Action cb2 = null)
	    {
			UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
            var wm = new WarnningMessage(msgStr, text1:text1, click1Close:click1Close, cb1:cb1, text2:text2, click2Close:click2Close, cb2:cb2);
	        Notification.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, wm);
	    }
	    
	    public void CloseMessageWindow()
	    {
		    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.WarnningWindow);
	    }

		public void ShowSelectionMessageWindow(string msgStr, string text1, bool click1Close, Action cb1 = null, string text2 = null, bool click2Close = true, Action cb2 = null, bool showCloseBtn = false)
	    {
			UIManager.GetInstance().ShowUIForms(UIConstant.SelectionWarnningWindow);
            var wm = new WarnningMessage(msgStr, text1: text1, click1Close: click1Close, cb1: cb1, text2: text2, click2Close: click2Close, cb2: cb2, showCloseBtn:showCloseBtn);
	        Notification.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, wm);
	    }
	    
	    public void CloseSelectionMessageWindow()
	    {
		    UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.SelectionWarnningWindow);
	    } 
    }
}
