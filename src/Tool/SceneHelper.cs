/*
 * Loads a scene asynchronously while reporting its progress, and turns the screen while reshaping
 * the CanvasScaler reference resolution to fit.
 */
using System.Collections;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Logic;

namespace Tool
{
    public class SceneHelper:MonoBehaviour
    {
        /// <summary>
        /// SceneMain   消除黑屏的裂痕
        /// login 
        /// </summary>
        public static IEnumerator LoadScene(string nextSceneName, Action<float> processAction, Action doneCallback)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(nextSceneName);
            // Reports progress once per frame; the loop ends on isDone, so the last value reported
            // can be below 1.
            while (!operation.isDone)
            {
                processAction?.Invoke(operation.progress);
                yield return null;
            }
            // processAction may be null, but doneCallback is called directly once the 2f panel
            // display completes.
            UIShaderPanel.GetInstance().DisplayShaderPanel(2f, ()=> { doneCallback(); });
        }

        public static void SetScreeOrientation(ScreenOrientation orientation)
        {
            // Nothing changes, not even Screen.orientation, unless the scaler exists and is in
            // MatchWidthOrHeight mode.
            CanvasScaler canvasScaler = UIManager.GetInstance().canvasScaler;
            //需要适配的是 canvacsScaler 处于 Scale with screen size 下
            if(canvasScaler!=null && canvasScaler.screenMatchMode == CanvasScaler.ScreenMatchMode.MatchWidthOrHeight)
            {
                Vector2 size = canvasScaler.referenceResolution;
                // Puts the long side of the resolution along the screen width in landscape and
                // matches height (1); in portrait it matches width (0). For example, 1080x1920
                // turned to LandscapeLeft becomes 1920x1080.
                switch (orientation)
                {
                    case ScreenOrientation.LandscapeLeft:
                    case ScreenOrientation.LandscapeRight:
                        if(size.x < size.y)
                        {
                            canvasScaler.referenceResolution = new Vector2(size.y, size.x);
                        }
                        canvasScaler.matchWidthOrHeight = 1;
                        Screen.orientation = ScreenOrientation.Landscape;
                        break;
                    case ScreenOrientation.Portrait:
                    case ScreenOrientation.PortraitUpsideDown:
                        if(size.x > size.y)
                        {
                            canvasScaler.referenceResolution = new Vector2(size.y, size.x);
                        }
                        canvasScaler.matchWidthOrHeight = 0;
                        break;
                }
                Screen.orientation = orientation;
            }
        }
    }
}
