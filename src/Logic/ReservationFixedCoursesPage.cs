/*
 * Lets the user pick recurring weekly course times from seven weekday buttons and 26 half-hour
 * time items running from 09:00 to 21:30. The picked times are kept per weekday in reservationDic.
 * Display builds the items once, selects weekday 0 and subscribes to the time-selected
 * notification. Each such notification toggles the time in the current weekday's list, updates the
 * total count and posts whether more times may be picked. The selected button toggles a pooled
 * summary grouped by weekday, and submit sorts the times and hands them to the submit page. Hiding
 * collapses the summary, empties every list in place and unsubscribes.
 */
using System;
using System.Collections.Generic;
using ApplicationManager;
using Core;
using Tool;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
	/// <summary>
	/// Reservation fixed courses page.
	/// </summary>
	public class ReservationFixedCoursesPage : BaseUIForm
	{
        public Transform TimeSelectionContent;
        public ScrollRect WeeksScroll;

        public RectTransform SelectedListPanel;
        public Button SelectedBtn;
        public Button SubmitBtn;
        public Button CloseBtn;

        public GridLayoutGroup SelectedItemSetPre;
        public Text SelectedTimeItemPre;

        public ReservationTimeItem TimeItemPre;
        public Button WeekItemPre;

        /// <summary>
        /// Compared with the total count across all weekdays, not per day; the page posts whether
        /// the total is below it.
        /// </summary>
        public int MaxTimesCount = 7;
        public Text SelectCountText;

        private List<Button> WeekItems = new List<Button>();

        /// <summary>
        /// Stays -1 until the first weekday is chosen, so OnWeekChoiced has no earlier button to
        /// restyle.
        /// </summary>
        private int curWeekIndex = -1;

        /// <summary>
        /// Keys 0..6, one per weekday button, are added together with the buttons; each list holds
        /// time strings such as "09: 30".
        /// </summary>
        private Dictionary<int, List<string>> reservationDic = new Dictionary<int, List<string>>();

        /// <summary>
        /// Refers to the same list object stored in reservationDic for the current weekday, so
        /// toggling a time writes straight into the dictionary.
        /// </summary>
        private List<string> CurWeekTimesList;

        /// <summary>
        /// Taken from the prefab before the items are whitened. The selected weekday gets this
        /// background with white text; the others get white with this text color.
        /// </summary>
        private Color WeekItemBgColor;
        private Color WeekItemTextColor;

        /// <summary>
        /// Total number of picked times over all weekdays.
        /// </summary>
        private int SelectedItemCount;

        /// <summary>
        /// groupSetList and timeList hold the summary rows currently shown; the two stacks keep
        /// hidden rows for reuse.
        /// </summary>
        private List<GridLayoutGroup> groupSetList = new List<GridLayoutGroup>();
        private List<Text> timeList = new List<Text>();
        private Stack<GridLayoutGroup> groupPool = new Stack<GridLayoutGroup>();
        private Stack<Text> timePool = new Stack<Text>();

		/// <summary>
		/// Display this instance.
		/// </summary>
		public override void Display()
		{
            Debug.Log("Display");
            base.Display();
            this.InitWeekItems();
            this.InitDaysItems();

            // Removing listeners before adding them keeps repeated Display calls from stacking
            // duplicate handlers.
            SelectedBtn.onClick.RemoveAllListeners();
            SelectedBtn.onClick.AddListener(OnSelectedBtnClicked);

            SubmitBtn.interactable = true;
            SubmitBtn.onClick.RemoveAllListeners();
            SubmitBtn.onClick.AddListener(OnSubmitBtnClicked);

            CloseBtn.onClick.RemoveAllListeners();
            CloseBtn.onClick.AddListener(OnCloseBtnClicked);

			SelectedListPanel.parent.gameObject.SetActive(false);
            SelectCountText.text = "0";

            Notification.getSingleton().Post(
                GameConstant.FIXED_RESERVATION_TIMES_CLEAR,
                null
            );

            // Removed again in Hiding.
            Notification.getSingleton().AddObserver(
                GameConstant.RESERVATION_TIME_HAS_BEEN_SELECTED,
                OnTimeSelected
            );
		}


		public override void Redisplay()
		{
			base.Redisplay();
            // Submit disables the button; redisplaying the page turns it back on.
            SubmitBtn.interactable = true;
		}


		public override void Hiding()
		{
			base.Hiding();

            Debug.Log("Hiding");

            // An open summary gives its rows back to the pools before the lists are cleared.
            if (SelectedListPanel.parent.gameObject.activeSelf)
            {
                OnSelectedBtnClicked();
            }

			// Clearing the lists in place keeps CurWeekTimesList and the dictionary entries
			// pointing at the same lists for the next Display.
			CurWeekTimesList.Clear();

            // The keys are 0..6, so indexing by position up to Count reaches every list.
            for (int i = 0; i < this.reservationDic.Count; ++i)
            {
                this.reservationDic[i].Clear();
            }

            SelectedItemCount = 0;

            // With the total reset to 0, this posts true whenever MaxTimesCount is above 0.
            Notification.getSingleton().Post(
                GameConstant.RESERVATION_CHECK_SELECT_AVAILABLE,
                SelectedItemCount < MaxTimesCount
            );

            Notification.getSingleton().RemoveObserver(
                GameConstant.RESERVATION_TIME_HAS_BEEN_SELECTED,
                OnTimeSelected
            );
		}
        #region 页面主要效果
        private void OnDestroy()
        {
            reservationDic.Clear();
        }

        /// <summary>
        /// 初始化星期选择
        /// </summary>
        private void InitWeekItems()
        {
            // Buttons and dictionary entries are built only when the content is empty; later calls
            // reuse them and just reselect weekday 0.
            if(WeeksScroll.content.childCount == 0)
            {
                WeekItemBgColor = WeekItemPre.image.color;

                WeekItemTextColor = WeekItemPre.GetComponentInChildren<Text>().color;

                for (int i = 0; i < 7; ++i)
                {
                    var item = GameObject.Instantiate(WeekItemPre, WeeksScroll.content);
                    item.image.color = Color.white;
                    item.GetComponentInChildren<Text>().text = DateHelper.GetWeekdayWord(i);
                    WeekItems.Add(item);

                    reservationDic.Add(i, new List<string>());

                    // The for variable is shared by all iterations, so without this copy every
                    // listener would see its final value of 7.
                    int index = i;
                    item.onClick.AddListener(() => {
                        OnWeekChoiced(index);
                    });
                }
            }

            //创建完成默认选中周日
            OnWeekChoiced(0);
        }


        /// <summary>
        /// 星期选择事件
        /// </summary>
        /// <param name="index"></param>
        private void OnWeekChoiced(int index)
        {
            // Reselecting the current weekday does nothing, so a later Display that selects 0
            // again posts no list.
            if (index == curWeekIndex)
            {
                return;
            }

            Button lastSelectedBtn = null;

            if (curWeekIndex > -1)
            {
                //取消上次选择
                lastSelectedBtn = WeekItems[curWeekIndex];
                lastSelectedBtn.image.color = Color.white;
                lastSelectedBtn.GetComponentInChildren<Text>().color = WeekItemTextColor;
            }

            curWeekIndex = index;
            Button curSelectedBtn = WeekItems[curWeekIndex];
            curSelectedBtn.image.color = WeekItemBgColor;
            curSelectedBtn.GetComponentInChildren<Text>().color = Color.white;

            CurWeekTimesList = reservationDic[index];

            if(CurWeekTimesList != null)
            {
                Notification.getSingleton().Post(
                    GameConstant.RESERVATION_TIMES_SELECTED_FOR_EACH_WEEKDAY,
                    CurWeekTimesList
                );
            }
        }

		/// <summary>
		/// 初始化具体时间的选择
		/// </summary>
		private void InitDaysItems()
		{
            if (TimeSelectionContent.childCount == 0)
            {
                // Thirteen hours (9..21) times two half-hour slots give 26 items, from "09: 00" to
                // "21: 30". The space after the colon is part of the string, and
                // OrderSelectedTimes strips it.
                for (int i = 9; i <= 21; ++i)
                {
                    for (int j = 0; j < 2; ++j)
                    {
                        int min = j * 30;
                        var item = GameObject.Instantiate(TimeItemPre, TimeSelectionContent);
                        item.UpdateItem(String.Format("{0}: {1}", i.ToString("00"), min.ToString("00")));
                    }
                }
            }
        }

        private void OnTimeSelected(object o)
        {
            // The payload is matched against the current weekday's list by its string value.
            string time = (string)o;

            if(CurWeekTimesList != null)
            {
                // A time already in the list is removed, so a second notification for the same
                // time undoes the first.
                if (CurWeekTimesList.Contains(time))
                {
                    CurWeekTimesList.Remove(time);
                    --SelectedItemCount;
                }
                else
                {
                    CurWeekTimesList.Add(time);
                    ++SelectedItemCount;
                }

                SelectCountText.text = SelectedItemCount.ToString();

                // With MaxTimesCount 7, the seventh pick makes the total 7 and posts false;
                // removing one posts true again.
                Notification.getSingleton().Post(
                    GameConstant.RESERVATION_CHECK_SELECT_AVAILABLE,
                    SelectedItemCount < MaxTimesCount
                );

            }
        }

        private void OnSelectedBtnClicked()
        {
            // With nothing picked the button does nothing, whether the summary is open or not.
            if (SelectedItemCount > 0)
            {
                if (!SelectedListPanel.parent.gameObject.activeSelf)
                {
                    //排序

                    OrderSelectedTimes();

					// 根据数量设置每行数量
					bool shortDesc = true;

                    // shortDesc stays true only if every weekday with picks has exactly one time.
                    // For example, Monday 09: 00 plus Friday 14: 30 gives one column, but a second
                    // time on any day switches all groups to two columns.
                    for (int i = 0; i < 7; ++i)
                    {
                        if (reservationDic[i] != null && reservationDic[i].Count > 0)
                        {
                            if (reservationDic[i].Count > 1)
                            {
                                shortDesc = false;
                            }

                            GridLayoutGroup timeSet;

                            if (groupPool.Count > 0)
                            {
                                timeSet = groupPool.Pop();
                                timeSet.gameObject.SetActive(true);

                                // A reused group is moved to the end so groups stay in weekday
                                // order, and its ContentSizeFitter is asked to lay out its height
                                // again.
                                timeSet.transform.SetAsLastSibling();
                                timeSet.GetComponent<ContentSizeFitter>().SetLayoutVertical();

                            }
                            else
                            {
                                timeSet = GameObject.Instantiate(SelectedItemSetPre, SelectedListPanel);
                            }

                            // The summary is still switched off here, so inactive children are searched too.
                            timeSet.GetComponentInChildren<Text>(true).text = string.Format("{0}{1}", "每", DateHelper.GetWeekdayWord(i));
                            groupSetList.Add(timeSet);

                            for (int j = 0; j < reservationDic[i].Count; ++j)
                            {
                                Text timeItem;

                                if (timePool.Count > 0)
                                {
                                    timeItem = timePool.Pop();
                                    timeItem.gameObject.SetActive(true);

                                    // Reused time rows are moved under the group they now belong
                                    // to.
                                    timeItem.transform.parent = timeSet.transform;
                                }
                                else {
                                    timeItem = GameObject.Instantiate(SelectedTimeItemPre, timeSet.transform);
                                }
                                
                                // Moving each row last keeps the rows in the sorted order of the
                                // list.
                                timeItem.transform.SetAsLastSibling();
                                timeList.Add(timeItem);
                                timeItem.text = reservationDic[i][j];
                            }
                        }
                    }

					if (shortDesc)
					{
						for (int i = 0; i < groupSetList.Count; i++)
						{
							groupSetList[i].constraintCount = 1;
						}
					}
					else
					{
						for (int i = 0; i < groupSetList.Count; i++)
						{
							groupSetList[i].constraintCount = 2;
						}
					}

                    //展示
					SelectedBtn.transform.Find("Cover").gameObject.SetActive(true);
                    // The parent of SelectedListPanel is what shows or hides the summary; its
                    // active state is how this method and Hiding tell whether the summary is open.
                    SelectedListPanel.parent.gameObject.SetActive(true);
                }
                else
                {
                    //隐藏，回收
					for (int i = 0; i < timeList.Count; ++i)
					{
						timeList[i].gameObject.SetActive(false);
						timePool.Push(timeList[i]);
					}
					// Emptying the shown lists lets the next opening rebuild them from the pools
					// without duplicates.
					timeList.Clear();

					for (int i = 0; i < groupSetList.Count; ++i)
					{
						groupSetList[i].gameObject.SetActive(false);
						groupPool.Push(groupSetList[i]);
					}
					groupSetList.Clear();

                    SelectedListPanel.parent.gameObject.SetActive(false);
					SelectedBtn.transform.Find("Cover").gameObject.SetActive(false);
                }
            }
        }

        private void OrderSelectedTimes()
        {
            for (int i = 0; i < 7; ++i)
            {
                if (reservationDic[i] != null && reservationDic[i].Count > 0)
                {
                    reservationDic[i].Sort((time1,time2)=> {
                        // "09: 30" becomes 930 and "21: 00" becomes 2100, so comparing the
                        // integers orders times by hour, then minute.
                        int t1 = int.Parse(time1.Replace(":", string.Empty).Replace(" ", string.Empty));
                        int t2 = int.Parse(time2.Replace(":", string.Empty).Replace(" ", string.Empty));

                        return t1.CompareTo(t2);
                    });
                }
            }
        }

        private void OnSubmitBtnClicked()
        {
            // With nothing picked, submit does nothing and the button stays enabled.
            if (SelectedItemCount > 0)
            {
                SubmitBtn.interactable = false;

                // Sorting first means the submit page receives each weekday's times in ascending
                // order.
                this.OrderSelectedTimes();

                // The page's own reservationDic is passed with the total count and
                // default(DateTime) as the date.
                BaseUIForm createForm = UIManager.GetInstance().ShowAndGetUIForm(UIConstant.ReservationFixedCoursesSubmitPage);

				((ReservationFixedCoursesSubmitPage)createForm).UpdateTimes(
                    new ApplicationManager.DataManager.FixedCourseReservation(
                        SelectedItemCount,
                        default(DateTime),
                        reservationDic
                    ), false
                );
            }
        }

        private void OnCloseBtnClicked()
        {
            UIManager.GetInstance().CloseOrReturnUIForms(
                UIConstant.ReservationFixedCoursesPage
            );
        }
        #endregion
    }
}
