// Stand-in for a person at the phone (the host's part, not the real engine): the Player's commands `screen`,
// `tap`, `type`, `drag`, `key`, `wait`, `quit`, run on the engine's main thread between frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StubPlayer
{
    public class Commands
    {
        const string Help = "commands: screen | tap PATH | type PATH TEXT | drag PATH DX DY | key NAME | wait SECONDS | quit";

        /// <summary>Set by `quit`.</summary>
        public bool Quit { get; private set; }

        /// <summary>The first scene: a GameObject "Splish" holding Logic.Splish, as the splash scene has it.</summary>
        public void Boot()
        {
            new GameObject("Splish").AddComponent<Logic.Splish>();
        }

        /// <summary>Sends OnApplicationQuit, as the player does when it closes.</summary>
        public void Shutdown()
        {
            StubEngine.Quit();
        }

        /// <summary>Runs one command line and answers what it printed (each line ends with a newline).</summary>
        public string Execute(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0)
            {
                return "";
            }
            string[] words = line.Split(new[] { ' ' }, 2);
            string verb = words[0].ToLowerInvariant();
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (verb)
                {
                    case "screen":
                        return Screen();
                    case "tap":
                        return Tap(rest);
                    case "type":
                        return Type(rest);
                    case "drag":
                        return Drag(rest);
                    case "key":
                        return Key(rest);
                    case "wait":
                        float seconds;
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            return "usage: wait SECONDS\n";
                        }
                        StubEngine.RunFor(seconds);
                        return "";
                    case "quit":
                        Quit = true;
                        return "";
                    default:
                        return "unknown command: " + verb + " (" + Help + ")\n";
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return "error: " + (e.InnerException ?? e).Message + "\n";
            }
        }

        // ---- screen ----

        /// <summary>The active UI as an indented tree: names, texts, input fields, buttons, toggles, web views.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in StubEngine.Roots())
            {
                Print(root, 0, sb);
            }
            return sb.ToString();
        }

        static bool Visible(GameObject go)
        {
            if (!go.activeInHierarchy || (go.hideFlags & HideFlags.HideInHierarchy) != 0)
            {
                return false;
            }
            CanvasGroup g = go.GetComponent<CanvasGroup>();
            return g == null || !g.enabled || g.alpha > 0f;
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            if (!Visible(go))
            {
                return;
            }
            sb.Append(' ', depth * 2).Append(go.name).Append(Describe(go)).Append('\n');
            foreach (Transform child in go.transform)
            {
                Print(child.gameObject, depth + 1, sb);
            }
        }

        static string Quote(string s)
        {
            return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";
        }

        static string Describe(GameObject go)
        {
            List<string> parts = new List<string>();
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0)
            {
                parts.Add(Quote(text.text));
            }
            InputField input = go.GetComponent<InputField>();
            if (input != null)
            {
                parts.Add("[input " + Quote(input.text) + (input.IsInteractable() ? "" : ", not interactable") + "]");
            }
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                parts.Add(button.IsInteractable() ? "[button]" : "[button, not interactable]");
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                parts.Add("[toggle " + (toggle.isOn ? "on" : "off") + (toggle.IsInteractable() ? "" : ", not interactable") + "]");
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                parts.Add("[slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
            }
            UniWebView web = go.GetComponent<UniWebView>();
            if (web != null && web.Visible)
            {
                parts.Add("[web " + Quote(web.Title) + "]");
            }
            return parts.Count == 0 ? "" : " " + string.Join(" ", parts.ToArray());
        }

        // ---- paths ----

        /// <summary>PATH is names joined by '/' from a root, or a bare name: the first active object so named
        /// (breadth first over the roots in order). A segment NAME#N is the n-th active object so named (from 1).</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            List<GameObject> roots = StubEngine.Roots();
            GameObject found = null;
            int n, seen = 0;
            string name = Name(parts[0], out n);
            // Breadth first from the roots, so a root so named is found before any descendant.
            Queue<GameObject> queue = new Queue<GameObject>(roots);
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go.name == name && (n == 0 || ++seen == n) && ((found = Walk(go, parts, 1)) != null || n > 0))
                {
                    return found;
                }
                foreach (Transform child in go.transform)
                {
                    queue.Enqueue(child.gameObject);
                }
            }
            return null;
        }

        static GameObject Walk(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return go;
            }
            int n, seen = 0;
            string name = Name(parts[index], out n);
            foreach (Transform child in go.transform)
            {
                if (child.name == name && child.gameObject.activeInHierarchy && (n == 0 || ++seen == n))
                {
                    GameObject found = Walk(child.gameObject, parts, index + 1);
                    if (found != null || n > 0)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>A segment's name; n is N of NAME#N, or 0 for a bare name.</summary>
        static string Name(string segment, out int n)
        {
            int hash = segment.LastIndexOf('#');
            if (hash > 0 && int.TryParse(segment.Substring(hash + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n) && n > 0)
            {
                return segment.Substring(0, hash);
            }
            n = 0;
            return segment;
        }

        static GameObject Target(string path, out string error)
        {
            error = null;
            GameObject go = path.Length == 0 ? null : Find(path);
            if (go == null)
            {
                error = "no active object at " + path + "\n";
                return null;
            }
            if (!TakesInput(go))
            {
                error = path + " takes no input (a CanvasGroup blocks it)\n";
                return null;
            }
            return go;
        }

        // A CanvasGroup with blocksRaycasts off (Unity's raycaster skips it) or invisible keeps the finger off.
        static bool TakesInput(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled)
                {
                    // Here alpha zero also keeps input off; in Unity a CanvasGroup's alpha does
                    // not affect raycasts, only blocksRaycasts does.
                    if (!g.blocksRaycasts || g.alpha <= 0f)
                    {
                        return false;
                    }
                    if (g.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>The object's centre on the screen (world and screen coincide in the engine stand-in).</summary>
        static Vector2 ScreenPoint(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            return rt != null ? (Vector2)rt.TransformPoint(rt.rect.center) : (Vector2)go.transform.position;
        }

        static PointerEventData Pointer(Vector2 position)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = position,
                pressPosition = position,
                pointerId = 0,
                button = PointerEventData.InputButton.Left,
                clickCount = 1,
                clickTime = Time.unscaledTime,
                eligibleForClick = true
            };
        }

        // ---- tap / type / drag / key ----

        string Tap(string path)
        {
            string error;
            GameObject go = Target(path, out error);
            if (go == null)
            {
                return error;
            }
            GameObject handler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            Selectable s = handler != null ? handler.GetComponent<Selectable>() : null;
            if (s != null && !s.IsInteractable())
            {
                return path + " is not interactable\n";
            }
            // The pointer events go straight to the found object without a raycast, so the tap
            // reaches an object drawn under another graphic, where a real Unity touch would hit
            // the graphic on top.
            PointerEventData data = Pointer(ScreenPoint(go));
            data.pointerPress = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            GameObject clicked = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler);
            return clicked == null && data.pointerPress == null ? path + " has no Button, Toggle or click handler\n" : "";
        }

        string Type(string rest)
        {
            string[] parts = rest.Split(new[] { ' ' }, 2);
            string error;
            GameObject go = Target(parts[0], out error);
            if (go == null)
            {
                return error;
            }
            InputField input = go.GetComponent<InputField>();
            if (input == null)
            {
                return parts[0] + " has no InputField\n";
            }
            if (!input.IsActive() || !input.IsInteractable() || input.readOnly)
            {
                return parts[0] + " is not interactable\n";
            }
            input.ActivateInputField();
            // The whole text is set at once, so onValueChanged fires once instead of once per
            // character as with typing in Unity.
            input.text = parts.Length > 1 ? parts[1] : "";
            input.DeactivateInputField();
            return "";
        }

        string Drag(string rest)
        {
            string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float dx, dy;
            if (parts.Length != 3 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
            {
                return "usage: drag PATH DX DY\n";
            }
            string error;
            GameObject go = Target(parts[0], out error);
            if (go == null)
            {
                return error;
            }
            GameObject handler = ExecuteEvents.GetEventHandler<IDragHandler>(go) ?? ExecuteEvents.GetEventHandler<IBeginDragHandler>(go);
            if (handler == null)
            {
                return parts[0] + " has no drag handler\n";
            }
            Vector2 start = ScreenPoint(go);
            PointerEventData data = Pointer(start);
            data.pointerDrag = handler;
            // The finger is on the screen for the whole drag, one frame a step, so Input's touch
            // sees Began, Moved and Ended as on a phone.
            Finger(TouchPhase.Began, start, Vector2.zero);
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(handler, data, ExecuteEvents.initializePotentialDrag);
            // Begin-drag fires on the first of ten fixed steps whatever the distance, even when DX
            // and DY are 0; Unity's event system starts a drag only after the pointer moves past
            // its drag threshold.
            const int steps = 10;
            Vector2 step = new Vector2(dx, dy) / steps;
            for (int i = 1; i <= steps; i++)
            {
                data.delta = step;
                data.position = start + step * i;
                if (i == 1)
                {
                    data.dragging = true;
                    ExecuteEvents.Execute(handler, data, ExecuteEvents.beginDragHandler);
                }
                ExecuteEvents.Execute(handler, data, ExecuteEvents.dragHandler);
                Finger(TouchPhase.Moved, data.position, step);
            }
            Finger(TouchPhase.Ended, data.position, Vector2.zero);
            Input.s_Touches.Clear();
            data.eligibleForClick = false;
            ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerUpHandler);
            // The drop target comes from this file's own hit test, which skips the dragged object
            // and its children; Unity's raycast also hits the dragged object unless its graphics
            // or CanvasGroup stop raycasts.
            GameObject under = RaycastUI(data.position, handler);
            if (under != null)
            {
                ExecuteEvents.ExecuteHierarchy(under, data, ExecuteEvents.dropHandler);
            }
            ExecuteEvents.Execute(handler, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            return "";
        }

        static void Finger(TouchPhase phase, Vector2 position, Vector2 delta)
        {
            Input.s_Touches.Clear();
            Input.s_Touches.Add(new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta });
            StubEngine.RunFrame();
        }

        // The top-most raycast-target graphic under a screen point (later in the hierarchy draws on top).
        static GameObject RaycastUI(Vector2 point, GameObject dragged)
        {
            GameObject hit = null;
            Vector3[] corners = new Vector3[4];
            foreach (GameObject root in StubEngine.Roots())
            {
                foreach (Graphic g in root.GetComponentsInChildren<Graphic>())
                {
                    if (!g.raycastTarget || !g.enabled || !TakesInput(g.gameObject) || g.transform.IsChildOf(dragged.transform))
                    {
                        continue;
                    }
                    g.rectTransform.GetWorldCorners(corners);
                    if (point.x >= corners[0].x && point.x <= corners[2].x && point.y >= corners[0].y && point.y <= corners[2].y)
                    {
                        hit = g.gameObject;
                    }
                }
            }
            return hit;
        }

        string Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
            {
                return "unknown key: " + name + "\n";
            }
            Input.PressKey(key);
            return "";
        }
    }
}
