/*
 * Drives an endless carousel. Dragging or the page buttons slide curContent, and each time the
 * slide reaches one cell the edge child moves to the opposite end while the content jumps back a
 * cell, so the items recycle instead of running out. Init must run first, because it caches the
 * viewport, cell and content sizes that OnDrag, CircleItems and DeltaMove depend on. DeltaMove
 * feeds synthetic drags into OnDrag for button paging and sets Scrolling, which stops OnDrop from
 * tweening back in the middle of a move. OnDrop, also fired by Update on any left mouse release,
 * eases the content back to zero and records the middle child as CurCenterItem.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using XLua;
using DG.Tweening;

namespace Tool
{
    public class CycleScrollRect:MonoBehaviour,IDragHandler, IDropHandler
    {
        //设置垂直移动或是水平移动
        public bool VerticalMove = true;

        //item集合的父对象
        public RectTransform curContent;

        //上一页按钮
        public Button LastBtn;
        //下一页按钮
        public Button NextBtn;

        //中心item
        public GameObject CurCenterItem;

        //一滑动一次就滑动item的数量
        public int BtnScrollItemCount = 1;

        /// <summary>
        /// Found on curContent in Init, where only its childAlignment is read; cellSize comes from
        /// the first GridLayoutGroup among this object's children instead.
        /// </summary>
        GridLayoutGroup grid;
        //存放ui的空间
        float parentSize;
        /// <summary>
        /// Content length along the move axis, cached by Init; OnDrag compares this cached value,
        /// so later size changes have no effect on dragging until Init runs again.
        /// </summary>
        float contentSize;
        /// <summary>
        /// Drag distance since the last recycle; it is reset to 0 rather than carried over, so any
        /// overshoot past cellSize does not count toward the next recycle.
        /// </summary>
        float deltaPos;
        //每个item的大小
        float cellSize;


        /// <summary>
        /// True while DeltaMove runs, so OnDrop does not start a snap-back tween that fights the
        /// button scroll.
        /// </summary>
        bool Scrolling = false;
        [Serializable]
        public class CycleScrollRectDragEvent : UnityEvent { }
        /// <summary>
        /// Invoked once per recycled cell from OnDrag, before CircleItems rotates the children;
        /// Unity also loads values serialized under the name dragEvent into this field.
        /// </summary>
        [SerializeField]
        [FormerlySerializedAs("dragEvent")]
        CycleScrollRectDragEvent Drag = new CycleScrollRectDragEvent();


        //初始化，设置父对象宽高，根据ui样式初始化锚点等
        public void Init()
        {
            if (curContent == null)
            {
                // If that path is absent, Find returns null and this line fails.
                curContent = transform.Find("Viewport/Content").GetComponent<RectTransform>();
            }
            grid = curContent.GetComponent<GridLayoutGroup>();
            // A centered grid is stretched across the width at mid-height and its position is
            // reset, so zero, the target of OnDrop's tween, is the centered layout.
            if (grid != null && grid.childAlignment == TextAnchor.MiddleCenter)
            {
                curContent.anchorMin = new Vector2(0, 0.5f);
                curContent.anchorMax = new Vector2(1, 0.5f);
                curContent.pivot = new Vector2(0.5f, 0.5f);
                Debug.Log(curContent.anchoredPosition);
                curContent.anchoredPosition = Vector2.zero;
            }
            if (VerticalMove)//垂直移动的图，以高为衡量标准
            {
                // Viewport size comes from the first Mask in children, which includes this object
                // itself.
                parentSize = GetComponentInChildren<Mask>().rectTransform.rect.height;
                cellSize = GetComponentInChildren<GridLayoutGroup>().cellSize.y;
                contentSize = curContent.rect.height;
            }
            else
            {
                parentSize = GetComponentInChildren<Mask>().rectTransform.rect.width;
                cellSize = GetComponentInChildren<GridLayoutGroup>().cellSize.x;
                contentSize = curContent.rect.width;
            }
            // Each Init call adds another listener, so after two calls a single click starts two
            // scrolls.
            if (this.LastBtn != null)
            {
                LastBtn.onClick.AddListener(LastPage);
            }
            if (this.NextBtn != null)
            {
                NextBtn.onClick.AddListener(NextPage);
            }
        }

        private void Update()
        {
            // Any left mouse release, on or off this control, counts as a drop and snaps the
            // content back.
            if (Input.GetMouseButtonUp(0))
            {
                OnDrop(null);
            }
        }
        //拖拽协议
        public void OnDrag(PointerEventData data)
        {
            //当内容大于显示区域的时候才会移动transform
            if (curContent != null && contentSize > parentSize)
            {
                float delta;
                if (VerticalMove)
                {
                    delta = data.delta.y;
                }
                else
                {
                    delta = data.delta.x;
                }
                Vector2 pos = VerticalMove ? new Vector2(0, delta) : new Vector2(delta, 0);
                curContent.anchoredPosition += pos;
                deltaPos += delta;
                // With cellSize 100, drags of 60 and then 50 reach 110, so one recycle happens and
                // deltaPos restarts at 0.
                if (Mathf.Abs(deltaPos) >= cellSize)
                {
                    Drag.Invoke();
                    CircleItems(deltaPos);
                    deltaPos = 0;
                }
            }

        }

        /// <summary>
        /// Only the sign of dir matters. One child moves to the other end, and the content shifts
        /// one cell against the drag, so visible items stay put while their order rotates. Example,
        /// horizontal with cellSize 100, dragged left to x = -100: the first child goes last and x
        /// returns to 0.
        /// </summary>
        void CircleItems(float dir)
        {
            if (dir < 0)
            {
                if (VerticalMove)
                {
                    curContent.GetChild(curContent.childCount - 1).SetAsFirstSibling();
                    curContent.anchoredPosition += new Vector2(0, cellSize);
                }
                else
                {
                    curContent.GetChild(0).SetAsLastSibling();
                    curContent.anchoredPosition += new Vector2(cellSize, 0);
                }



            }
            else
            {
                if (VerticalMove)
                {
                    curContent.GetChild(0).SetAsLastSibling();
                    curContent.anchoredPosition -= new Vector2(0, cellSize);
                }
                else
                {
                    curContent.GetChild(curContent.childCount - 1).SetAsFirstSibling();
                    curContent.anchoredPosition -= new Vector2(cellSize, 0);
                }


            }
        }
        //拖拽接触协议
        public void OnDrop(PointerEventData data)
        {
            if (!Scrolling)
                DOTween.To(() => { return curContent.anchoredPosition; }, x => { curContent.anchoredPosition = x; }, Vector2.zero, 0.1f);
            // Picks the middle child by sibling order: 5 children give index 2 and 4 give index 1.
            // This runs even while Scrolling and before any tween ends.
            CurCenterItem = curContent.GetChild((curContent.childCount - 1) / 2).gameObject;
        }


        /// <summary>
        /// Wraps curIndex + Step into 0..circleLength-1. For example, index 1 with step -3 and
        /// length 5 gives -2, then 3, and step 12 first reduces to 2. A circleLength of 0 makes the
        /// modulo throw, because |Step| &gt;= 0 always holds.
        /// </summary>
        int GetAfterChangeIndex(int curIndex, int Step, int circleLength)
        {
            if (Mathf.Abs(Step) >= circleLength)
            {
                Step = Step % circleLength;

            }
            int index = curIndex + Step;
            if (index < 0)
            {
                index = circleLength + index;
            }
            else if (index >= circleLength)
            {
                index = index - circleLength;
            }
            return index;
        }


        IEnumerator DeltaMove(int dir, float duration, int times)
        {
            Scrolling = true;
            PointerEventData data = new PointerEventData(null);
            // Each tick moves cellSize/duration*0.1; with duration 0.2 that is half a cell, so
            // each cell takes two OnDrag calls, enough for OnDrag's accumulator to reach cellSize
            // and recycle once.
            float delta = (cellSize / duration) * 0.1f * dir;
            for (int i = 0; i < times; ++i)
            {
                float moved = 0;
                while (Mathf.Abs(moved) < cellSize)
                {
                    moved += delta;
                    data.delta = VerticalMove ? new Vector2(0, delta) : new Vector2(delta, 0);
                    OnDrag(data);
                    yield return new WaitForSeconds(0.01f);
                }
                yield return new WaitForSeconds(0.01f);
            }
            Scrolling = false;
        }


        public void LastPage()
        {
            // Only scrolls when the content is taller (wider, when horizontal) than the viewport. +1
            // moves the content up (right, when horizontal).
            if ((VerticalMove ? curContent.rect.height : curContent.rect.width) > parentSize)
            {
                StartCoroutine(DeltaMove(1, 0.2f, BtnScrollItemCount));
            }
        }


        public void NextPage()
        {
            // Same as LastPage with -1, which moves the content down (left, when horizontal); like
            // LastPage, it reads the content rect live rather than the contentSize cached for
            // OnDrag.
            if ((VerticalMove ? curContent.rect.height : curContent.rect.width) > parentSize)
            {
                StartCoroutine(DeltaMove(-1, 0.2f, BtnScrollItemCount));
            }
        }




    }
}
