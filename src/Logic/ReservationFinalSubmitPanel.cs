/*
 * Lets the user pick the start date of a fixed reservation (tomorrow, the next Monday, or one of a
 * scrolling list of upcoming dates) and posts the pick as a notification on submit. Show reads
 * today's date from HttpWrapper, activates the panel and mask, and defaults to tomorrow. Show also
 * caches the RectTransform that every choice method tweens, so it has to run before any of them.
 * Each choice method sets chooseDate and restyles the three option buttons so only its own looks
 * selected. It then tweens the panel to SmallSize or, for the date list, BigSize.
 */
using System;
using System.Collections.Generic;
using ApplicationManager;
using Tool;
using UnityEngine;
using UnityEngine.UI;
using Core;
using DG.Tweening;

namespace Logic
{
    public class ReservationFinalSubmitPanel : MonoBehaviour
    {
        /// <summary>
        /// Shown and hidden together with the panel itself.
        /// </summary>
        public GameObject Mask;

        public Button TomorrowBtn;
        public Button NextWeekBtn;
        public Button ChooseDateBtn;
        public Image ChooseDateBg;
        public Button SubmitBtn;
        public Button CloseBtn;


        public StepScrollRect DateScrollRect;
        /// <summary>
        /// Number of dates offered in the list, starting at tomorrow: with 14, the list holds
        /// todayDate plus 1 through plus 14 days.
        /// </summary>
        public int ScrollCount = 14;

        public Text DateItemPre;

        public Color SelectedBgColor;
        public Color UnselectedBgColor;
        public Color UnSelectedTextColor;

        /// <summary>
        /// Only the sizeDelta of these two is used, as the tween targets for the collapsed and the
        /// expanded panel.
        /// </summary>
        public RectTransform SmallSize;
        public RectTransform BigSize;

        /// <summary>
        /// todayDate is re-read on every Show; chooseDate is the value that submit posts.
        /// </summary>
        DateTime todayDate;
        DateTime chooseDate;
        // The day whose dates the list holds.
        DateTime listDate;

        private RectTransform rectTransform;

        // Use this for initialization
        public void Start()
        {
            TomorrowBtn.onClick.AddListener(ChooseTomorrow);
            NextWeekBtn.onClick.AddListener(ChooseNextMonday);
            ChooseDateBtn.onClick.AddListener(ChooseDate);

            CloseBtn.onClick.AddListener(OnCloseBtnClicked);
            SubmitBtn.onClick.AddListener(OnSubmitBtnClicked);
        }

        public void Show()
        {
            // Every offered date is counted from this time, so reopening the panel picks up a
            // newer day.
            this.todayDate = HttpWrapper.getSingleton().LastTimeSpan;

            gameObject.SetActive(true);

			Mask.SetActive (true);
			DateScrollRect.gameObject.SetActive (false);

			rectTransform = GetComponent<RectTransform> ();
			// Every opening starts with tomorrow selected and the date list hidden.
			ChooseTomorrow ();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            Mask.SetActive(false);
        }

        #region 预留页操作
        /// <summary>
        /// Tomorrow
        /// </summary>
        private void ChooseTomorrow()
        {
            this.chooseDate = todayDate.AddDays(1);

            DateScrollRect.gameObject.SetActive(false);

            TomorrowBtn.image.color = SelectedBgColor;
            TomorrowBtn.GetComponentInChildren<Text>().color = Color.white;
            TomorrowBtn.transform.Find("Icon").gameObject.SetActive(true);

            NextWeekBtn.image.color = UnselectedBgColor;
            NextWeekBtn.GetComponentInChildren<Text>().color = UnSelectedTextColor;
            NextWeekBtn.transform.Find("Icon").gameObject.SetActive(false);

            ChooseDateBg.color = UnselectedBgColor;
            var textComp = ChooseDateBtn.GetComponentInChildren<Text>();
            textComp.color = UnSelectedTextColor;
            textComp.alignment = TextAnchor.MiddleLeft;

            // Shrinks the panel to SmallSize over 0.3 seconds, since the date list is hidden in
            // this mode.
            DOTween.To(
                delegate { return rectTransform.sizeDelta; },
                delegate (Vector2 x) { rectTransform.sizeDelta = x; },
                SmallSize.sizeDelta,
                0.3f
            );
        }

        /// <summary>
        /// NextMonday
        /// </summary>
        private void ChooseNextMonday()
        {
            DateScrollRect.gameObject.SetActive(false);

            // DayOfWeek numbers Sunday as 0 through Saturday as 6.
            int offset = (int)todayDate.DayOfWeek;

            if (offset == 0)
            {
                // On a Sunday the next Monday is tomorrow, so ChooseTomorrow sets the date and
                // styles its own button; the styling below then marks this button as selected
                // instead.
                ChooseTomorrow();
            }
            else
            {
                // Going back offset days reaches the last Sunday, and 8 more reach the Monday
                // after it. On a Wednesday, offset 3 gives -3 + 7 + 1 = +5 days; on a Monday it
                // gives +7, so today is never chosen.
                chooseDate = todayDate.AddDays(-1 * offset + 7 + 1);
            }

            Debug.Log(chooseDate.Month + ":" + chooseDate.Day);

            TomorrowBtn.image.color = UnselectedBgColor;
            TomorrowBtn.GetComponentInChildren<Text>().color = UnSelectedTextColor;
            TomorrowBtn.transform.Find("Icon").gameObject.SetActive(false);

            NextWeekBtn.image.color = SelectedBgColor;
            NextWeekBtn.GetComponentInChildren<Text>().color = Color.white;
            NextWeekBtn.transform.Find("Icon").gameObject.SetActive(true);

            ChooseDateBg.color = UnselectedBgColor;
            var textComp = ChooseDateBtn.GetComponentInChildren<Text>();
            textComp.color = UnSelectedTextColor;
            textComp.alignment = TextAnchor.MiddleLeft;

            DOTween.To(
                delegate { return rectTransform.sizeDelta; },
                delegate (Vector2 x) { rectTransform.sizeDelta = x; },
                SmallSize.sizeDelta,
                0.3f
            );
        }

        private void ChooseDate()
        {
            DateScrollRect.gameObject.SetActive(true);

            // Grows the panel to BigSize to make room for the date list made visible above.
            DOTween.To(
                delegate { return rectTransform.sizeDelta; },
                delegate (Vector2 x) { rectTransform.sizeDelta = x; },
                BigSize.sizeDelta,
                0.3f
            );

            TomorrowBtn.image.color = UnselectedBgColor;
            TomorrowBtn.GetComponentInChildren<Text>().color = UnSelectedTextColor;
            TomorrowBtn.transform.Find("Icon").gameObject.SetActive(false);

            NextWeekBtn.image.color = UnselectedBgColor;
            NextWeekBtn.GetComponentInChildren<Text>().color = UnSelectedTextColor;
            NextWeekBtn.transform.Find("Icon").gameObject.SetActive(false);

            ChooseDateBg.color = SelectedBgColor;
            var textComp = ChooseDateBtn.GetComponentInChildren<Text>();
            textComp.color = Color.white;
            textComp.alignment = TextAnchor.MiddleCenter;

			// The list is filled once a day, from the todayDate of that day's first open, so an open
			// on a later day offers that day's dates.
			if (DateScrollRect.curContent.childCount > 0 && listDate == todayDate.Date)
			{
				return;
			}
			listDate = todayDate.Date;

			List<object> dateList = new List<object>();
			// Starting at 1 keeps today itself out of the list.
			for (int i = 1; i < ScrollCount + 1; i++)
			{
				dateList.Add(todayDate.AddDays(i));
			}
			// Set before the list is filled, which hands the first date to it, so the date shown
			// is the date submitted; later drops change it.
			DateScrollRect.OnDropAction = (o) => {
				chooseDate = (DateTime)o;
                Debug.Log(chooseDate.ToShortDateString());
			};
			DateScrollRect.InputItemData(dateList, (item, date) => {
				// Items show month and day only, for example 03月05日.
				string showText = ((DateTime)date).ToString("MM月dd日");
				item.GetComponent<Text>().text = showText;
			}, null);
        }
        #endregion

        private void OnSubmitBtnClicked()
        {
            // Listeners receive a DateTime that keeps todayDate's time of day, because only whole
            // days are added to it.
            Notification.getSingleton().Post(GameConstant.FIXED_RESERVATION_START_DATE_SUBMITED, chooseDate);

            this.Hide();
        }

        private void OnCloseBtnClicked()
        {
            Hide();
        }
    }
}
