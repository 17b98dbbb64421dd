/*
 * Builds one black Image object under UIManager's canvas on first use. Showing it puts it above
 * all its siblings, and a coroutine hides it after the given seconds and then calls onDone.
 */
using System;
using System.Collections;
using Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切换场景后的全屏遮罩：显示给定的秒数，然后隐藏并回调。
/// </summary>
public class UIShaderPanel : MonoBehaviour
{
    private static UIShaderPanel instance;

    public static UIShaderPanel GetInstance()
    {
        if (instance == null)
        {
            var go = new GameObject("UIShaderPanel", typeof(RectTransform), typeof(Image));
            // UIManager.GetInstance may create the canvas; the canvas is kept across scene loads,
            // so the panel is too.
            go.transform.SetParent(UIManager.GetInstance().mainCanvas.transform, false);
            go.GetComponent<Image>().color = Color.black;
            instance = go.AddComponent<UIShaderPanel>();
        }
        return instance;
    }

    public void DisplayShaderPanel(float seconds, Action onDone)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        // Each call starts its own coroutine, so two overlapping calls hide the panel at the
        // earlier deadline and both callbacks still run.
        StartCoroutine(HideAfter(seconds, onDone));
    }

    private IEnumerator HideAfter(float seconds, Action onDone)
    {
        yield return new WaitForSeconds(seconds);
        gameObject.SetActive(false);
        onDone?.Invoke();
    }
}
