/*
 * Keeps three collections in step: prefabs registered by key, forms instantiated from them by key,
 * and the open forms, last on top. ShowAndGetUIForm loads through LoadForm, changes the forms
 * below according to the new form's type, then pushes it. CloseOrReturnUIForms pops a form and
 * restores what it covered. CloseAndDestroyUIForms also drops the loaded instance, so the next
 * show instantiates the prefab again. When the canvas is gone, GetInstance builds a new manager
 * with a new canvas and empty collections.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    /// <summary>
    /// 窗体管理：按 UIConstant 的键打开窗体。窗体来自资源包登记的预制体（AddFormToALLDic），
    /// 否则来自 Resources/Prefabs/UI/&lt;键&gt;；每个窗体只加载一次，挂在常驻的 "Canvas" 下。
    /// 打开的窗体按顺序入栈：弹窗冻结下面的窗体，整页隐藏下面的窗体（被隐藏的提示窗出栈），提示窗不改变下面的窗体；
    /// 关闭栈顶的整页或弹窗后重新显示下面的窗体。
    /// </summary>
    public class UIManager
    {
        private static UIManager instance;

        public Canvas mainCanvas;
        public Camera mainCamera;
        public CanvasScaler canvasScaler;

        // 资源包登记的窗体预制体
        private Dictionary<string, GameObject> allFormPrefabs = new Dictionary<string, GameObject>();
        // 已加载的窗体
        private Dictionary<string, BaseUIForm> loadedForms = new Dictionary<string, BaseUIForm>();
        // 当前打开的窗体，栈顶在最后
        private List<BaseUIForm> formStack = new List<BaseUIForm>();

        public static UIManager GetInstance()
        {
            // Unity's overloaded == makes a destroyed canvas compare equal to null, so losing the
            // canvas for any reason rebuilds the manager, canvas and camera.
            if (instance == null || instance.mainCanvas == null)
            {
                instance = new UIManager();
            }
            return instance;
        }

        private UIManager()
        {
            var root = new GameObject("Canvas", typeof(RectTransform));
            Object.DontDestroyOnLoad(root);
            mainCanvas = root.AddComponent<Canvas>();
            mainCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            canvasScaler = root.AddComponent<CanvasScaler>();
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            // Scaling follows a 1080 by 1920 portrait layout; at the default match of 0,
            // MatchWidthOrHeight scales by width alone.
            canvasScaler.referenceResolution = new Vector2(1080, 1920);
            root.AddComponent<GraphicRaycaster>();
            ((RectTransform)root.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            // The camera sits under the canvas and is used only when SetCanvasModel picks a
            // camera-based render mode.
            var cameraObject = new GameObject("Main Camera");
            cameraObject.transform.SetParent(root.transform, false);
            mainCamera = cameraObject.AddComponent<Camera>();
        }

        public void SetCanvasModel(RenderMode mode)
        {
            mainCanvas.renderMode = mode;
            // Overlay needs no camera; the other modes render through the camera made in the
            // constructor.
            mainCanvas.worldCamera = mode == RenderMode.ScreenSpaceOverlay ? null : mainCamera;
        }

        public void AddFormToALLDic(string key, GameObject prefab)
        {
            // Registering a key again replaces its prefab, but a form already loaded for that key
            // stays in use until it is destroyed.
            allFormPrefabs[key] = prefab;
        }

        public void RemoveFormFromAllDic(string key)
        {
            allFormPrefabs.Remove(key);
            // Also closes and destroys any loaded instance, so a later show of this key falls back
            // to Resources.
            CloseAndDestroyUIForms(key);
        }

        public void ShowUIForms(string key)
        {
            ShowAndGetUIForm(key);
        }

        /// <summary>
        /// 打开窗体并立即调用其 Display；已在栈中的窗体，其上的窗体先被关闭。
        /// </summary>
        public BaseUIForm ShowAndGetUIForm(string key)
        {
            BaseUIForm form = LoadForm(key);
            if (form == null)
            {
                Debug.LogError("UIManager: no form " + key);
                return null;
            }
            // For a form already open, every form above it is popped and hidden, top first, and
            // the form is taken out so it is pushed back on top: [A, B, C] showing B hides C and
            // ends as [A, B]. Forms below are left as they were.
            int index = formStack.IndexOf(form);
            if (index >= 0)
            {
                while (formStack.Count > index + 1)
                {
                    BaseUIForm above = formStack[formStack.Count - 1];
                    formStack.RemoveAt(formStack.Count - 1);
                    above.Hiding();
                }
                formStack.RemoveAt(index);
            }
            else if (form.FormType == UIFormType.PopUp)
            {
                if (formStack.Count > 0)
                {
                    // Only the current top is frozen and the forms further down keep their state:
                    // [A, Window W] plus a pop-up freezes W and leaves A as it was.
                    formStack[formStack.Count - 1].Freeze();
                }
            }
            else if (form.FormType == UIFormType.Normal)
            {
                // 整页：隐藏当前可见的窗体（栈顶直到上一个整页）
                for (int i = formStack.Count - 1; i >= 0; i--)
                {
                    // Trace [N1, P, W] plus a new full page: W is hidden and removed, P is hidden,
                    // N1 is hidden and the loop stops, giving [N1, P] and then the new page. Forms
                    // below the previous full page are not touched.
                    formStack[i].Hiding();
                    if (formStack[i].FormType == UIFormType.Normal)
                    {
                        break;
                    }
                    if (formStack[i].FormType == UIFormType.Window)
                    {
                        // 被整页隐藏的提示窗出栈：再次显示时不会关闭其上的窗体
                        formStack.RemoveAt(i);
                    }
                }
            }
            // Moving the form to the end of the canvas's children makes it draw above the others.
            formStack.Add(form);
            form.transform.SetAsLastSibling();
            // Display runs on every show, even when the form was already open.
            form.Display();
            return form;
        }

        /// <summary>
        /// 关闭窗体；关闭的是栈顶时，重新显示下面的窗体。
        /// </summary>
        public void CloseOrReturnUIForms(string key)
        {
            BaseUIForm form;
            // A key that was never loaded, or whose form was destroyed elsewhere, does nothing.
            if (!loadedForms.TryGetValue(key, out form) || form == null)
            {
                return;
            }
            int index = formStack.IndexOf(form);
            if (index < 0)
            {
                return;
            }
            formStack.RemoveAt(index);
            form.Hiding();
            // Restoring happens only when the closed form was the top (index now equals the
            // count), something lies below it, and it was not a Window, because a Window changed
            // nothing below it.
            if (index == formStack.Count && index > 0 && form.FormType != UIFormType.Window)
            {
                // 重新显示下面可见的窗体：弹窗下面的冻结，提示窗下面的显示，直到上一个整页
                formStack[index - 1].Redisplay();
                // Trace closing the top pop-up of [N, P, W, X]: W is redisplayed; at i=2 W is a
                // Window, so P is redisplayed; at i=1 P is a pop-up, so N is frozen; the loop
                // stops at i=0.
                for (int i = index - 1; i > 0 && formStack[i].FormType != UIFormType.Normal; i--)
                {
                    if (formStack[i].FormType == UIFormType.PopUp)
                    {
                        formStack[i - 1].Freeze();
                    }
                    else
                    {
                        formStack[i - 1].Redisplay();
                    }
                }
            }
        }

        public void CloseAndDestroyUIForms(string key)
        {
            // Closing first lets the forms below be restored while the instance still exists;
            // dropping the instance afterwards means the next show instantiates the prefab again.
            CloseOrReturnUIForms(key);
            BaseUIForm form;
            if (loadedForms.TryGetValue(key, out form))
            {
                loadedForms.Remove(key);
                if (form != null)
                {
                    // Unity destroys the object at the end of the current frame.
                    Object.Destroy(form.gameObject);
                }
            }
        }

        /// <summary>
        /// 关闭所有打开的窗体
        /// </summary>
        public void ResetForms()
        {
            // Hides the forms top to bottom and empties the stack; the instances stay in
            // loadedForms and the next show reuses them.
            for (int i = formStack.Count - 1; i >= 0; i--)
            {
                BaseUIForm form = formStack[i];
                formStack.RemoveAt(i);
                if (form != null)
                {
                    form.Hiding();
                }
            }
        }

        private BaseUIForm LoadForm(string key)
        {
            BaseUIForm form;
            // A cached form that Unity has destroyed compares equal to null and is loaded again.
            if (loadedForms.TryGetValue(key, out form) && form != null)
            {
                return form;
            }
            GameObject prefab;
            if (!allFormPrefabs.TryGetValue(key, out prefab))
            {
                // A key registered with a null prefab does not reach this fallback, so it gives
                // null.
                prefab = Resources.Load<GameObject>("Prefabs/UI/" + key);
            }
            if (prefab == null)
            {
                return null;
            }
            GameObject go = Object.Instantiate(prefab, mainCanvas.transform, false);
            go.name = key;
            // If the prefab's root has no BaseUIForm, form is null and ShowAndGetUIForm reports
            // that there is no form.
            form = go.GetComponent<BaseUIForm>();
            loadedForms[key] = form;
            return form;
        }
    }
}
