/*
 * Horizontal scroll view for the home course cards that settles on one card when a drag ends.
 * While dragging and on every physics step, each card in itemsList recalculates its distance and
 * the content's HorizontalLayoutGroup re-applies its layout. On drag end the card with the
 * smallest absolute distance is chosen, the content tweens so that card lines up with its mainPos,
 * and the card tweens to the size GetMaxSize returns, both over 0.3 s.
 */
using Core;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Logic
{
    public class HomeScrollRect : ScrollRect
    {
        /// <summary>
        /// HomePage reads this same list to fill the cards, tick their count-downs and hide them.
        /// </summary>
        public List<HomeCourseItem> itemsList = new List<HomeCourseItem>();

        private Coroutine dropCoroutine;

        private Tweener tweener1, tweener2;

        private HorizontalLayoutGroup layoutgroup;

        public override void OnDrag(PointerEventData data)
        {
            base.OnDrag(data);
            for (int i = 0; i < itemsList.Count; i++)
            {
                itemsList[i].CalculateDistance();
            }
            content.GetComponent<HorizontalLayoutGroup>().SetLayoutHorizontal();
        }

        void FixedUpdate()
        {
            CalculateDistance();
        }

        public override void LayoutComplete()
        {
            base.LayoutComplete();
        }

        public void CalculateDistance()
        {
            // Fetched once and cached, since this runs every FixedUpdate.
            if (layoutgroup == null)
                layoutgroup = content.GetComponent<HorizontalLayoutGroup>();
            for (int i = 0; i < itemsList.Count; i++)
            {
                itemsList[i].CalculateDistance();
            }
            // Layout is applied once, after every card has recalculated.
            layoutgroup.SetLayoutHorizontal();
        }

        public override void CalculateLayoutInputHorizontal()
        {
            Debug.Log("CalculateLayoutInputHorizontal");
            base.CalculateLayoutInputHorizontal();
        }

        public override void SetLayoutHorizontal()
        {
            Debug.Log("SetLayoutHorizontal");
            base.SetLayoutHorizontal();
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            LayoutComplete();
            if (eventData != null)
            {
                base.OnEndDrag(eventData);
            }
            float endDis = 0;
            int endIndex = 0;
            // Distances 120, -30 and 250 pick card 1, because -30 is smallest in absolute value.
            for (int i = 0; i < itemsList.Count; i++)
            {
                float dis = itemsList[i].CalculateDistance();
                // The first item is the first best match, so an item exactly centred keeps its
                // place. With an empty list, indexing at 0 below throws.
                if (i == 0 || Mathf.Abs(dis) < Mathf.Abs(endDis))
                {
                    endDis = dis;
                    endIndex = i;
                }
            }

            //设置中心按钮的缩放处理
            Vector2 endSize = itemsList[endIndex].GetMaxSize();

            //计算显示的定位点
            Vector2 pos = itemsList[endIndex].rectTran.anchoredPosition;
            // Lines the chosen card up with mainPos: a card at x 600 with mainPos at x 200 gives a
            // content target of -400.
            Vector2 initPosition = new Vector2(-pos.x + itemsList[endIndex].mainPos.anchoredPosition.x, 0);

            DOTween.To(
                () => {
                    return content.anchoredPosition;
                },
                x => {
                    content.anchoredPosition = x;
                },
                initPosition,
                0.3f);

            // Only the chosen card's size is tweened; every other card keeps its size.
            DOTween.To(
                () => {
                    return itemsList[endIndex].rectTran.sizeDelta;
                },
                x => {
                    itemsList[endIndex].rectTran.sizeDelta = x;
                },
                endSize,
                0.3f).OnComplete(() => { });
        }
    }
}
