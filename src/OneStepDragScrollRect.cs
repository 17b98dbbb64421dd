/*
 * Turns a horizontal ScrollRect into a paged view that moves one page per drag. Init sizes the
 * content to one page width per child and records each page's normalized stop in posList.
 * OnEndDrag picks the neighbouring page from the drag direction, and Update then eases
 * horizontalNormalizedPosition toward that stop and reports the page through OnPageChanged. An
 * optional toggleList mirrors the current page by switching on the toggle at the same child index.
 */
using System;
using System.Collections.Generic;
using Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OneStepDragScrollRect : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IEndDragHandler

{
    public Action<int> OnPageChanged;//页码变化回调
    public RectTransform content;
    /// <summary>
    /// Scales elapsed time into the lerp factor; with 4 the slide finishes after 0.25 s.
    /// </summary>
    public float smooting = 4;
    public float sensitivity;
    private float rectWidth;
    private List<float> posList = new List<float>();
    private ScrollRect rect;
    private float targethorizontal;
    private bool isDrag = false;
    private int currentPageIndex;
    private float startTime;
    private float startDragHorizontal;
    bool stopMove = true;
    public Transform toggleList;

    /// <summary>
    /// A width of 0 means this object's own rect width is used as the page width. Each call rebuilds
    /// posList.
    /// </summary>
    public void Init(float width = 0)
    {
        rect = transform.GetComponent<ScrollRect>();
        if (width == 0)
        {
            rectWidth = GetComponent<RectTransform>().rect.width;
        }
        else
        {
            rectWidth = width;
        }
        // Content is childCount pages wide whatever each child's own size, so 3 children with a
        // page width of 100 give 300.
        float contentWidth = content.transform.childCount * rectWidth;
        content.sizeDelta = new Vector2(contentWidth, GetComponent<RectTransform>().sizeDelta.y);//重设content宽度

        float allWith = content.rect.width - rectWidth;
        posList.Clear();
        for (int i = 0; i < rect.content.transform.childCount; i++)
        {
            // This is the normalized stop for page i. With 3 pages of 100, allWith is 200 and the
            // stops are 0, 0.5 and 1. A single page leaves nothing to scroll, so its stop is 0.
            posList.Add(allWith > 0 ? rectWidth * i / allWith : 0);//不能被整除会有舍弃导致不是百分之百
        }

        GetIndex(0);
        gameObject.SetActive(true);
    }

    private void Update()
    {
        // Runs only after a drag has ended and until the slide finishes; OnEndDrag sets stopMove
        // false, and Init leaves it alone.
        if (!isDrag && !stopMove)
        {
            startTime += Time.deltaTime;
            float t = startTime * smooting;
            // Lerps from the current position with a growing t, so the motion slows near the stop;
            // once t reaches 1, Lerp returns the stop exactly.
            rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition, targethorizontal, t);
            if (t >= 1)
            {
                stopMove = true;
                t = 0;
                // Fires once per finished slide, even when the drag left the page unchanged.
                if (OnPageChanged != null)
                {
                    OnPageChanged(currentPageIndex);
                }
            }
        }
    }

    /// <summary>
    /// 刷新页码
    /// </summary>
    /// <param name="index"></param>
    private void SetPageIndex(int index)
    {
        if (currentPageIndex != index)
        {
            currentPageIndex = index;
        }
    }


    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        isDrag = true;
        startDragHorizontal = rect.horizontalNormalizedPosition;//刚开始拖拽时content的位置
    }

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        float newDragHorizontal = rect.horizontalNormalizedPosition;//拖拽结束后content的位置

        float value = newDragHorizontal - startDragHorizontal;//偏移值

        int targetIndex = currentPageIndex;
        // A falling normalized position means the previous page; zero or a rise means the next, so
        // a drag without movement also goes forward. The index holds at either end. For example,
        // on page 1 of 3, a drag from 0.5 to 0.6 targets page 2 at stop 1.
        if (value < 0 && currentPageIndex - 1 >= 0)
        {
            targetIndex--;
        }
        else if (value >= 0 && currentPageIndex + 1 <= (posList.Count - 1))
        {
            targetIndex++;
        }
        SetPageIndex(targetIndex);
        GetIndex(targetIndex);
        targethorizontal = posList[targetIndex];
        isDrag = false;
        startTime = 0;
        stopMove = false;
    }

    public void GetIndex(int index)
    {
        // The toggle child at index must exist, so toggleList needs at least as many children as
        // there are pages.
        if (toggleList != null)
        {
           toggleList.GetChild(index).GetComponent<Toggle>().isOn = true;
        }
    }
}
