// Stand-in for Unity's Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster, Mask, ScrollRect and the layout
// components (fields only, no layout arithmetic) (engine stand-in, not the real engine).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }

        /// <summary>From the CanvasScaler on the same object when there is one.</summary>
        public float scaleFactor
        {
            // Read live from an enabled CanvasScaler here. In Unity, the scaler writes the
            // canvas's scale factor during its own update, and for a WorldSpace canvas it uses its
            // dynamic pixels-per-unit; this getter ignores renderMode.
            get
            {
                UI.CanvasScaler s = GetComponent<UI.CanvasScaler>();
                return s != null && s.enabled ? s.ComputeScale() : m_ScaleFactor;
            }
            set => m_ScaleFactor = value;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight,
            Expand,
            Shrink
        }

        public ScaleMode uiScaleMode { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }

        // Unity's rule for ScaleWithScreenSize.
        internal float ComputeScale()
        {
            Vector2 r = referenceResolution;
            // Any mode other than ScaleWithScreenSize returns scaleFactor here, so
            // ConstantPhysicalSize ignores screen DPI. Unity derives that scale from Screen.dpi.
            if (uiScaleMode != ScaleMode.ScaleWithScreenSize || r.x <= 0f || r.y <= 0f)
            {
                return scaleFactor;
            }
            float w = Screen.width / r.x, h = Screen.height / r.y;
            switch (screenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(w, h);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(w, h);
                default:
                    return Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchWidthOrHeight));
            }
        }
    }

    /// <summary>
    /// Performs no raycasts in this stub, unlike Unity's, which hit-tests the canvas's graphics for
    /// the event system.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
    }

    /// <summary>
    /// Does no stencil masking of its children here, unlike Unity's Mask.
    /// </summary>
    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment { get; set; }

        /// <summary>
        /// Empty here, so no layout group ever moves or sizes its children; Unity's groups position
        /// them.
        /// </summary>
        public virtual void SetLayoutHorizontal()
        {
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public int constraintCount { get; set; } = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Empty here: the rect is never resized to its preferred size, unlike Unity.
        /// </summary>
        public virtual void SetLayoutVertical()
        {
        }
    }

    /// <summary>
    /// Unlike Unity's ScrollRect, this one takes no scroll-wheel events, drives no scrollbars, and
    /// its layout callbacks below do nothing.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_PointerStartLocalCursor;
        protected Vector2 m_ContentStartPosition;
        Vector2 m_Velocity;
        Vector2 m_PrevPosition;
        bool m_Dragging;

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public bool inertia { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        protected RectTransform viewRect => m_Viewport != null ? m_Viewport : transform as RectTransform;

        public virtual void LayoutComplete()
        {
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void SetLayoutHorizontal()
        {
        }

        // Content and view bounds in the view's space (Unity's rule: content smaller than the view is widened
        // about its pivot).
        void GetBounds(out Vector2 cMin, out Vector2 cMax, out Vector2 vMin, out Vector2 vMax)
        {
            RectTransform view = viewRect;
            vMin = view.rect.min;
            vMax = view.rect.max;
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            cMin = view.InverseTransformPoint(corners[0]);
            cMax = view.InverseTransformPoint(corners[2]);
            Vector2 excess = (vMax - vMin) - (cMax - cMin);
            for (int axis = 0; axis < 2; axis++)
            {
                if (excess[axis] > 0f)
                {
                    cMin[axis] -= excess[axis] * m_Content.pivot[axis];
                    cMax[axis] += excess[axis] * (1f - m_Content.pivot[axis]);
                }
            }
        }

        float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Vector2 cMin, cMax, vMin, vMax;
            GetBounds(out cMin, out cMax, out vMin, out vMax);
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            return hidden <= 0.001f ? (vMin[axis] > cMin[axis] ? 1f : 0f) : (vMin[axis] - cMin[axis]) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 cMin, cMax, vMin, vMax;
            GetBounds(out cMin, out cMax, out vMin, out vMax);
            float hidden = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            float delta = vMin[axis] - value * hidden - cMin[axis];
            if (Mathf.Abs(delta) > 0.01f)
            {
                Vector2 pos = m_Content.anchoredPosition;
                pos[axis] += delta;
                m_Content.anchoredPosition = pos;
                m_Velocity[axis] = 0f;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => GetNormalized(0);
            set => SetNormalizedPosition(value, 0);
        }

        public Vector2 normalizedPosition
        {
            get => new Vector2(GetNormalized(0), GetNormalized(1));
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (movementType == MovementType.Unrestricted || m_Content == null)
            {
                return offset;
            }
            Vector2 cMin, cMax, vMin, vMax;
            GetBounds(out cMin, out cMax, out vMin, out vMax);
            cMin += delta;
            cMax += delta;
            if (horizontal)
            {
                offset.x = cMin.x > vMin.x ? vMin.x - cMin.x : cMax.x < vMax.x ? vMax.x - cMax.x : 0f;
            }
            if (vertical)
            {
                offset.y = cMax.y < vMax.y ? vMax.y - cMax.y : cMin.y > vMin.y ? vMin.y - cMin.y : 0f;
            }
            return offset;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!horizontal)
            {
                position.x = m_Content.anchoredPosition.x;
            }
            if (!vertical)
            {
                position.y = m_Content.anchoredPosition.y;
            }
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) => m_Velocity = Vector2.zero;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Unlike Unity, there is no check that the left button started the drag, and a null
            // camera is passed, which only matches an overlay canvas.
            if (IsActive() && m_Content != null)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out m_PointerStartLocalCursor);
                m_ContentStartPosition = m_Content.anchoredPosition;
                m_Dragging = true;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, null, out local);
            Vector2 position = m_ContentStartPosition + (local - m_PointerStartLocalCursor);
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            Vector2 size = viewRect.rect.size;
            for (int axis = 0; axis < 2; axis++)
            {
                if (offset[axis] == 0f)
                {
                    continue;
                }
                if (movementType == MovementType.Clamped)
                {
                    position[axis] += offset[axis];
                }
                else if (size[axis] > 0f)
                {
                    // Elastic: the overstretch is damped (Unity's RubberDelta).
                    float over = -offset[axis];
                    position[axis] -= over - (1f - 1f / (Mathf.Abs(over) * 0.55f / size[axis] + 1f)) * size[axis] * Mathf.Sign(over);
                }
            }
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData) => m_Dragging = false;

        // Inertia and the elastic return, as in Unity's LateUpdate (plain, per frame).
        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            float dt = Mathf.Max(Time.unscaledDeltaTime, 0.001f);
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float speed = m_Velocity[axis];
                    if (movementType == MovementType.Elastic && offset[axis] != 0f)
                    {
                        position[axis] = Mathf.SmoothDamp(position[axis], position[axis] + offset[axis], ref speed, elasticity, Mathf.Infinity, dt);
                    }
                    else if (inertia)
                    {
                        speed *= Mathf.Pow(decelerationRate, dt);
                        position[axis] += speed * dt;
                    }
                    m_Velocity[axis] = inertia && Mathf.Abs(speed) >= 1f ? speed : 0f;
                }
                if (movementType == MovementType.Clamped)
                {
                    position += CalculateOffset(position - m_Content.anchoredPosition);
                }
                SetContentAnchoredPosition(position);
            }
            else if (m_Dragging && inertia)
            {
                m_Velocity = Vector2.Lerp(m_Velocity, (m_Content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);
            }
            m_PrevPosition = m_Content.anchoredPosition;
        }
    }
}
