// 在循环ScrollRect基础上扩展固定步进，用于创建前后缩放，步进回弹的ScrollView
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Tool
{
    /// <summary>
    /// Snapping scroll view: drags move the content along one axis within 0..contentSize -
    /// cellSize. On release the content tweens to the nearest multiple of cellSize, and
    /// OnDropAction receives the data item at that index.
    /// </summary>
    public class StepScrollRect : MonoBehaviour, IDragHandler, IDropHandler, IEndDragHandler
    {
        public bool VerticalMove = true; // 垂直运动

        public RectTransform ItemPre; // 用于创建子物体的预制体

        /// <summary>
        /// Container the items are parented to; Init finds it at Viewport/Content when it is not
        /// assigned.
        /// </summary>
        public RectTransform curContent;

        /// <summary>
        /// Set by OnDrop to the rounded cell index of the content position, clamped to 0..count-1.
        /// </summary>
        public int CurIndex; // 当前下标

        /// <summary>
        /// Set by InputItemData; Init clamps it to the last index and offsets the content by
        /// cellSize * GoalIndex.
        /// </summary>
        public int GoalIndex; // 让下标为GoalIndex的图片处于原点位置

        /// <summary>
        /// Receives the data at the snapped index after Init and after each drop, or null when the
        /// list is empty; Clear removes the subscriber.
        /// </summary>
        public Action<object> OnDropAction;

        [Serializable]
        public class CircleScrollDragEvent : UnityEvent
        {
        }

        [FormerlySerializedAs("dragEvent")] [SerializeField] private CircleScrollDragEvent Drag =
            new CircleScrollDragEvent();

        private int ItemCount; // 内容总数

        private float parentSize; // 显示区域长度
        private float cellSize; //子物体高
        private float contentSize; //content长度

        /// <summary>
        /// Summed by OnDrag over accepted moves and reset to zero by OnDrop.
        /// </summary>
        private float deltaPos;

        private List<System.Object> itemDatalist;

        private GridLayoutGroup grid;
        private Action<GameObject, System.Object> ItemUpdateAction;

        /// <summary>
        /// Active items in data order; itemsPool holds deactivated items that SetItems reuses
        /// before instantiating new ones.
        /// </summary>
        private List<RectTransform> itemsList = new List<RectTransform>();
        private Stack<RectTransform> itemsPool = new Stack<RectTransform>();

        /// <summary>
        /// GoalIndex is the position of curitemData in data, or 0 when none is given. The list is
        /// then rebuilt through Init.
        /// </summary>
        public void InputItemData(List<System.Object> data, Action<GameObject, System.Object> updateMethod,
            System.Object curitemData = null)
        {
            if (data != null && data.Count > 0)
            {
                if (curitemData != null)
                {
                    GoalIndex = data.IndexOf(curitemData);
                    // IndexOf gives -1 when the item is missing; with 5 items GoalIndex then
                    // becomes 4.
                    if (GoalIndex < 0)
                        GoalIndex = data.Count - 1;
                }
                else
                    GoalIndex = 0;

                // A copy is kept, so Clear never empties the caller's list.
                itemDatalist = new List<System.Object>(data);
                ItemUpdateAction = updateMethod;
                Init();
            }
            else
            {
                // Runs before Clear, because Clear sets OnDropAction to null.
                if (OnDropAction != null)
                    OnDropAction(null);

                Clear();
            }
        }

        /// <summary>
        /// Resizes itemsList to match data, then passes each item and its data to ItemUpdateAction
        /// in order and activates it; e.g. 3 items and 5 data entries take 2 from the pool or
        /// ItemPre.
        /// </summary>
        public void SetItems(List<System.Object> data)
        {
            Debug.Log(itemsList.Count);
            if (data.Count < itemsList.Count)
            {
                // Walks down from the end so RemoveAt never shifts an index still to visit; 5
                // items and 3 data entries remove indices 4 and 3.
                for (var i = itemsList.Count - 1; i > data.Count - 1; i--)
                {
                    itemsPool.Push(itemsList[i]);
                    itemsList[i].gameObject.SetActive(false);
                    itemsList.RemoveAt(i);
                }
            }
            else if (data.Count > itemsList.Count)
            {
                var count = data.Count - itemsList.Count;
                for (var i = 0; i < count; i++)
                {
                    RectTransform itemObj;
                    if (itemsPool.Count > 0)
                        itemObj = itemsPool.Pop();
                    else
                        itemObj = Instantiate(ItemPre, curContent);


                    itemsList.Add(itemObj);
                }
            }

            ItemCount = data.Count;

            for (var i = 0; i < ItemCount; i++)
            {
                if (data != null)
                {
                    // ItemUpdateAction must already be set, which InputItemData does before
                    // calling Init.
                    ItemUpdateAction(itemsList[i].gameObject, data[i]);
                    itemsList[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Destroys the items in itemsList, empties both lists and drops the OnDropAction
        /// subscriber.
        /// </summary>
        public void Clear()
        {
            if (itemDatalist != null)
                itemDatalist.Clear();

            if (itemsList != null)
            {
                for (var i = 0; i < itemsList.Count; i++)
                {
                    Destroy(itemsList[i].gameObject);
                }

                itemsList.Clear();
            }

            OnDropAction = null;
        }

        /// <summary>
        /// Order matters: the grid cell size comes from ItemPre before SetItems, cellSize is read
        /// back from a grid afterwards, and the ItemCount set by SetItems feeds contentSize.
        /// </summary>
        public void Init()
        {
            if (curContent == null)
                curContent = transform.Find("Viewport/Content").GetComponent<RectTransform>(); // 获得显示容器

            if (grid == null)
            {
                grid = curContent.GetComponent<GridLayoutGroup>();
                if (ItemPre != null)
                    grid.cellSize = ItemPre.rect.size;

                // 设置水平方向上内容居中
                if (grid.childAlignment == TextAnchor.MiddleCenter)
                {
                    // With centred alignment the content stretches horizontally at mid-height,
                    // pivots on its top edge and is reset to the origin.
                    curContent.anchorMin = new Vector2(0, 0.5f);
                    curContent.anchorMax = new Vector2(1, 0.5f);
                    curContent.pivot = new Vector2(0.5f, 1f);
                    Debug.Log(curContent.anchoredPosition);
                    curContent.anchoredPosition = Vector2.zero;
                }
            }


            // 生成子物体
            SetItems(itemDatalist);


            if (VerticalMove)
            {
                parentSize = GetComponentInChildren<Mask>().rectTransform.rect.height; // 获得ScrollRect大小
                cellSize = GetComponentInChildren<GridLayoutGroup>().cellSize.y; // 获得子物体大小
            }
            else
            {
                parentSize = GetComponentInChildren<Mask>().rectTransform.rect.width; // 获得ScrollRect大小
                cellSize = GetComponentInChildren<GridLayoutGroup>().cellSize.x; // 获得子物体大小
            }

            // E.g. 5 items of 100 units give contentSize 500, so the draggable range is 0..400.
            contentSize = ItemCount * cellSize;

            if (itemDatalist != null && GoalIndex > itemDatalist.Count - 1)
            {
                GoalIndex = itemDatalist.Count - 1;
                Debug.Log(GoalIndex);
            }

            // GoalIndex 2 with cellSize 100 puts the content at 200, two cells along.
            curContent.anchoredPosition = VerticalMove
                ? new Vector2(0f, cellSize * GoalIndex)
                : new Vector2(cellSize * GoalIndex, 0f); // 设置初始位置

            // 刚刚出来时，对齐
            if (OnDropAction != null)
            {
                if (itemDatalist != null && GoalIndex < itemDatalist.Count)
                {
                    OnDropAction(itemDatalist[GoalIndex]);
                }
                else
                    OnDropAction(null);
            }
        }

        /// <summary>
        /// E.g. currY 240, cellSize 100: Min(500, 240) / 100 = 2.4 rounds to 2, so newY is 200 and
        /// CurIndex is 2; Sign keeps a negative position negative.
        /// </summary>
        public void OnDrop(PointerEventData data) // 响应 执行拖放操作
        {
            if (curContent)
            {
                var currY = VerticalMove ? curContent.anchoredPosition.y : curContent.anchoredPosition.x; // 当前Y坐标
                var newY = Mathf.Sign(currY) * (Mathf.RoundToInt(Mathf.Min(contentSize, Mathf.Abs(currY)) / cellSize) *
                                                cellSize); // 最近的Y点坐标

                var target = VerticalMove ? new Vector2(0f, newY) : new Vector2(newY, 0f);

                // 计算当前元素key
                CurIndex = Mathf.RoundToInt(currY / cellSize);
                // At or past the last index the target becomes the last cell's offset, contentSize
                // - cellSize (400 for 5 items of 100), since newY could reach contentSize.
                if (CurIndex >= itemDatalist.Count - 1)
                {
                    CurIndex = itemDatalist.Count - 1;

                    // 针对一半的元素的处理
                    if (VerticalMove)
                        target = new Vector2(0, contentSize - cellSize);
                    else
                        target = new Vector2(contentSize - cellSize, 0);
                }
                else if (CurIndex < 0)
                {
                    // Positions below the first cell snap back to the origin.
                    CurIndex = 0;
                    target = Vector2.zero;
                }

                // Animates anchoredPosition to the target over 0.1 seconds through DOTween's
                // getter/setter form.
                DOTween.To(() => curContent.anchoredPosition, x => { curContent.anchoredPosition = x; }, target, 0.1f);
                deltaPos = 0f;

                if (OnDropAction != null && itemDatalist != null && GoalIndex < itemDatalist.Count)
                {
                    //根据dropData更新详细信息。
                    OnDropAction(itemDatalist[CurIndex]);
                }
            }
        }

        public void OnDrag(PointerEventData data) // 响应 执行拖动操作
        {
            if (curContent != null)
            {
                // 获取手指在屏幕上位置改变像素数
                var delta = VerticalMove ? data.delta.y : data.delta.x;
                var currentPos = VerticalMove ? curContent.anchoredPosition.y : curContent.anchoredPosition.x;

                var nextY = currentPos + delta; // 目标Y坐标
                // A move that would leave the range is dropped whole, not clamped: at 390 with a
                // maximum of 400, a +20 delta leaves the content at 390.
                if (nextY >= 0 && nextY <= contentSize - cellSize) //边界条件
                {
                    curContent.anchoredPosition = VerticalMove ? new Vector2(0, nextY) : new Vector2(nextY, 0);
                    deltaPos += delta; //每次拖动的距离
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData) // 响应 结束拖放操作
        {
            // OnDrop is raised for the object under the pointer on release, so this lets a drag
            // that ends elsewhere still snap.
            OnDrop(eventData);
        }
    }
}
