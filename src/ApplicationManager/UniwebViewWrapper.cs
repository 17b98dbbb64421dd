/*
 * Keeps a UniWebView on a scene object named "WebView", reusing that object when it already
 * exists, and uses it to show a page from a URL. ShowWebView subscribes the load and inset
 * handlers, sets the URL and starts loading. The page becomes visible only after a successful
 * load, and the caller's callback runs on either outcome with the error message. HideWebView hides
 * the view without clearing its page.
 */
using Core;
using System;
using Tool;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ApplicationManager
{
    /// <summary>
    /// unitiwebview放在这里展示，专门展示热更新的公告
    /// </summary>
    public class UniwebViewWrapper : Singleton<UniwebViewWrapper>
    {
        private GameObject webViewGameObject;
        private UniWebView webView;

        /// <summary>
        /// 回调，当加载webview页面成功时会执行
        /// </summary>
        private Action<string> onLoadCompleteCallback;

        public UniwebViewWrapper()
        {
            webViewGameObject = GameObject.Find("WebView");
            if (webViewGameObject == null)
            {
                webViewGameObject = new GameObject("WebView");
            }



            // webView is still null inside the constructor, so a new UniWebView component is added
            // even to a "WebView" object found in the scene.
            if (webView == null)
            {
                webView = webViewGameObject.AddComponent<UniWebView>();
            }
        }

        /// <summary>
        /// 显示webview
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="onLoadCallback">onLoadCallback</param>
        public void ShowWebView(string url, Action<string> onLoadCallback = null)
        {
            webView.OnLoadComplete += OnLoadComplete;
            webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
            webView.toolBarShow = true;
            webView.url = url;
            // The callback lives in one shared field, so only the most recent caller's callback is
            // invoked when a load finishes.
            onLoadCompleteCallback = onLoadCallback;

            Debug.Log("webView.url" + webView.url);
            webView.Load();
            Debug.Log("webView.Load");

        }

        /// <summary>
        /// 关闭webview
        /// </summary>
        public void HideWebView()
        {
            webView.Hide();
        }

        /// <summary>
        /// WebView的加载完成
        /// </summary>
        /// <param name="webView">WebView</param>
        /// <param name="success">success</param>
        /// <param name="errorMessage">errorMessage</param>
        private void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
        {
            if (success)
            {
                Debug.Log("success1");
                // The view is shown only on success; the failure branch just reports the message.
                webView.Show();
                if (null != onLoadCompleteCallback)
                    onLoadCompleteCallback(errorMessage);
                Debug.Log("success2");
            }
            else
            {
                if (null != onLoadCompleteCallback)
                    onLoadCompleteCallback(errorMessage);
                Debug.Log("Something wrong in webview loading: " + errorMessage);
            }
        }

        /// <summary>
        /// 转屏幕部分
        /// </summary>
        /// <param name="webView"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        private UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
        {
            // Both orientations return the same insets: 150 at the top and 5 on the left, bottom
            // and right.
            if (orientation == UniWebViewOrientation.Portrait)
            {
                return new UniWebViewEdgeInsets(150, 5, 5, 5);
            }
            else
            {
                return new UniWebViewEdgeInsets(150, 5, 5, 5);
            }
        }
    }
}
