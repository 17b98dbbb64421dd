/*
 * Represents one selectable time slot in a reservation schedule and keeps its look in step with
 * notifications. UpdateItem sets the label and resets the slot to unselected. Clicks toggle
 * selection and post the slot's time text, but selecting is refused with a warning while selection
 * is marked unavailable. Broadcasts can set the selection from a list of times, switch
 * availability, or clear selected slots.
 */
using System.Collections.Generic;
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    public class ReservationTimeItem : MonoBehaviour
    {
        public Text Time;
        public Image Bg;
        public Image SelectSign;
        public Button SelectBtn;
        CanvasGroup cvGroup;
        /// <summary>
        /// SelectAvailable starts true and is changed only by the
        /// RESERVATION_CHECK_SELECT_AVAILABLE broadcast.
        /// </summary>
        bool Selected, SelectAvailable = true;
        // Start is called before the first frame update
        void Start()
        {
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.RESERVATION_TIMES_SELECTED_FOR_EACH_WEEKDAY, CheckTimeisSelected);
            Singleton<Notification>.getSingleton().AddObserver(GameConstant.RESERVATION_CHECK_SELECT_AVAILABLE, SetSelectionAvailable);
        }

        void OnDestroy()
        {
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.RESERVATION_TIMES_SELECTED_FOR_EACH_WEEKDAY, CheckTimeisSelected);
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.RESERVATION_CHECK_SELECT_AVAILABLE, SetSelectionAvailable);
            Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.FIXED_RESERVATION_TIMES_CLEAR, ClearItem);
        }

        public void UpdateItem(string time)
        {
            Time.text = time;
            // Removing old listeners first lets a reused item be refilled without stacking click
            // handlers.
            SelectBtn.onClick.RemoveAllListeners();
            SelectBtn.onClick.AddListener(OnTimeItemClicked);
            SetTimeItem(false);
        }

        void OnTimeItemClicked()
        {
            if (Selected)
            {
                SetTimeItem(false);
                // Selecting and deselecting post the same notification with the same payload, so
                // the receiver must toggle the time on its own side.
                Singleton<Notification>.getSingleton().Post(GameConstant.RESERVATION_TIME_HAS_BEEN_SELECTED, Time.text);
            }
            else
            {
                if (SelectAvailable)
                {
                    SetTimeItem(true);
                    Singleton<Notification>.getSingleton().Post(GameConstant.RESERVATION_TIME_HAS_BEEN_SELECTED, Time.text);
                }
                else
                {
                    UIManager.GetInstance().ShowUIForms(UIConstant.WarnningWindow);
                    // Shown only when selecting a new slot is blocked; deselecting still works, so
                    // the user can free a slot first.
                    Singleton<Notification>.getSingleton().Post(GameConstant.WARNNING_WINDOW_SHOW, new Logic.WarnningMessage("我们建议孩子一周上课时间不超过7次", Logic.WarnningType.Normal, null, true, null, null, true, null, false));
                }
            }
        }

        public void SetTimeItem(bool selected)
        {
            if (selected)
            {
                Selected = true;
                Bg.color = Color.clear;
                SelectSign.gameObject.SetActive(true);
                // Only selected slots listen for the clear broadcast; deselecting removes the
                // observer, and OnDestroy removes it too in case the item is destroyed while
                // selected.
                Singleton<Notification>.getSingleton().AddObserver(GameConstant.FIXED_RESERVATION_TIMES_CLEAR, ClearItem);
            }
            else
            {
                Selected = false;
                Bg.color = Color.white;
                SelectSign.gameObject.SetActive(false);
                Singleton<Notification>.getSingleton().RemoveObserver(GameConstant.FIXED_RESERVATION_TIMES_CLEAR, ClearItem);
            }
        }

        public void SetItemAble(bool able)
        {
            if (this.cvGroup == null)
            {
                this.cvGroup = this.gameObject.AddComponent<CanvasGroup>();
            }
            if (able)
            {
                this.cvGroup.alpha = 1;
                this.cvGroup.blocksRaycasts = true;
            }
            else
            {
                this.cvGroup.alpha = 0.5f;
                // A disabled slot is half-transparent and no longer blocks raycasts, so clicks
                // pass through and the button cannot be pressed.
                this.cvGroup.blocksRaycasts = false;
            }
        }

        void CheckTimeisSelected(object o)
        {
            // The payload must be a List<string>; a slot whose label is in it is selected, and
            // every other slot is deselected.
            var selectedList = (List<string>)o;
            if (selectedList.Contains(Time.text))
            {
                SetTimeItem(true);
            }
            else
            {
                SetTimeItem(false);
            }
        }

        void SetSelectionAvailable(object o)
        {
            SelectAvailable = (bool)o;
        }

        void ClearItem(object o)
        {
            SetTimeItem(false);
        }
    }
}
