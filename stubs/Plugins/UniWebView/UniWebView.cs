// Stand-in for the UniWebView plugin's UniWebView component (a web view, plain: no renderer): Load GETs the page through the routing and keeps its <title> and history.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;
using PluginStubs;

public enum UniWebViewOrientation
{
    Portrait,
    LandScape
}

public struct UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }

    public override string ToString()
    {
        return "[" + top + ", " + left + ", " + bottom + ", " + right + "]";
    }
}

public static class UniWebViewHelper
{
    /// <summary>Android measures the web view in pixels, so a pixel is a point.</summary>
    public static int ConvertPixelToPoint(float num, bool width)
    {
        return (int)num;
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;

    /// <summary>Asked for the insets whenever the view is shown.</summary>
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public string url;
    public UniWebViewEdgeInsets insets;
    public float alpha = 1f;
    public bool toolBarShow;
    public bool backButtonEnable = true;
    public bool inputEnable = true;

    readonly List<string> history = new List<string>();
    int loadId;

    /// <summary>The loaded page's title (what the screen shows of the page).</summary>
    public string Title { get; private set; }

    public bool Visible { get; private set; }

    /// <summary>The page on screen (the last one loaded successfully).</summary>
    public string CurrentUrl
    {
        get { return history.Count > 0 ? history[history.Count - 1] : null; }
    }

    public void Load()
    {
        Request(url, true);
    }

    public void Reload()
    {
        if (CurrentUrl != null)
        {
            Request(CurrentUrl, false);
        }
    }

    /// <summary>Stops the load in progress: its answer is dropped.</summary>
    public void Stop()
    {
        loadId++;
    }

    public bool CanGoBack()
    {
        return history.Count > 1;
    }

    /// <summary>Loads the previous page again; OnLoadComplete follows as for any load.</summary>
    public void GoBack()
    {
        if (!CanGoBack())
        {
            return;
        }
        history.RemoveAt(history.Count - 1);
        url = CurrentUrl;
        Request(url, false);
    }

    public void Show()
    {
        if (InsetsForScreenOreitation != null)
        {
            insets = InsetsForScreenOreitation(this, Screen.height >= Screen.width ? UniWebViewOrientation.Portrait : UniWebViewOrientation.LandScape);
        }
        Visible = true;
    }

    public void Hide()
    {
        Visible = false;
    }

    /// <summary>Every load goes to the server; there is no cache to clean.</summary>
    public void CleanCache()
    {
    }

    // Look-and-feel settings of the native view; with no renderer there is nothing to change.
    public void SetShowSpinnerWhenLoading(bool show)
    {
    }

    public void SetVerticalScrollBarShow(bool show)
    {
    }

    public void SetHorizontalScrollBarShow(bool show)
    {
    }

    public void LoadWithOverviewMode(bool overview)
    {
    }

    void Request(string address, bool addToHistory)
    {
        int id = ++loadId;
        Uri uri;
        if (string.IsNullOrEmpty(address) || !Uri.TryCreate(address, UriKind.Absolute, out uri))
        {
            StubMainThread.Post(() => Complete(id, address, false, "Invalid url: " + address, null, addToHistory));
            return;
        }
        PluginHttp.GetAsync(uri, response =>
        {
            string error = response.IsSuccess ? null
                : response.Error != null ? response.Error.Message
                : response.Status + " " + response.Message;
            Complete(id, address, response.IsSuccess, error, response.Text, addToHistory);
        });
    }

    void Complete(int id, string address, bool success, string error, string html, bool addToHistory)
    {
        if (id != loadId || this == null)
        {
            return;
        }
        if (success)
        {
            Match title = Regex.Match(html ?? string.Empty, "<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : string.Empty;
            if (addToHistory && CurrentUrl != address)
            {
                history.Add(address);
            }
        }
        OnLoadComplete?.Invoke(this, success, error);
    }
}
