/*
 * Shows a course loading page that either counts down to the course start or reports load progress
 * on a fill bar. GetInstance builds the page from a Resources prefab on first use. ShowLoadingPage
 * compares the start time with the last time held by HttpWrapper, then runs the callback at once
 * or after a per-second countdown.
 */
using static ApplicationManager.DataManager.CourseDatas;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using ApplicationManager;
using DG.Tweening;
using Tool;
using Core;

namespace Logic
{
    public class CourseLoadingPage : BaseUIForm
    {
        public Image ProcessBar;

        public static CourseLoadingPage _Instance;

        public Text TVtext;

        public GameObject TV, TVshadow, LodingIcon;
        
        public Coroutine cc;

        public static CourseLoadingPage GetInstance()
        {
            if (_Instance == null)
            {
                var loadPrefab = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/Course/CourseLoadingPage") as GameObject);
                // The screen is kept awake from the first time the page is created.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                
                // The prefab's own page holds the bound bar and texts.
                _Instance = loadPrefab.GetComponent<CourseLoadingPage>();
            }
            return _Instance;
        }

        public override void Display()
        {
            base.Display();
            ProcessBar.fillAmount = 0f;
        }

        public override void Hiding()
        {
            Debug.Log("CourseLoadingPage hideing");
            base.Hiding();
        }

        /// <summary>
        /// 最好是get数据里调这个方法
        /// </summary>
        /// <param name="course"></param>
        /// <param name="callback"></param>
        public void ShowLoadingPage(CourseData course, Action callback)
        {
            // A negative span means the start time is already behind HttpWrapper's last recorded
            // time.
            var timeSpan = DateHelper.ConvertIntDateTime(course.StartTime) - Singleton<HttpWrapper>.getSingleton().LastTimeSpan;

            if (timeSpan.TotalSeconds < 0)
            {
                Debug.Log("时辰到");
                callback();
            }
            else
            {
                Debug.Log("时辰未到");
                // TotalSeconds is truncated, so 90.7 seconds counts down from 90. A span of
                // exactly zero also comes here; the loop never runs and the callback fires at
                // once.
                cc = StartCoroutine(CountDownTime((int)timeSpan.TotalSeconds, callback));
            }
        }

        public void UpdateLoadingProcess(float f)
        {
            if (ProcessBar != null)
            {
                Debug.Log("UpdateLoadingProcess" + f);

                // A hidden bar is reset to empty before being shown, so its first tween grows from
                // zero.
                if (!ProcessBar.transform.parent.gameObject.activeSelf)
                {
                    ProcessBar.fillAmount = 0;
                    ProcessBar.transform.parent.gameObject.SetActive(true);
                }

                // Only forward progress is animated, each step over 0.3 seconds; a value at or
                // below the current fill is ignored.
                if (ProcessBar.fillAmount < f)
                {
                    DOTween.To(() => { return ProcessBar.fillAmount; }, (x) => { ProcessBar.fillAmount = x; }, f, 0.3f);
                }
            }
        }

        IEnumerator CountDownTime(int startTime, Action callback)
        {
            TV.SetActive(true);
            TVshadow.SetActive(true);
            LodingIcon.SetActive(false);
            for (var i = startTime; i > 0; --i)
            {
                // Zero-padded minutes and seconds, so 125 shows as "02:05".
                TVtext.text = string.Format("{0:D2}:{1:D2}", i / 60, i % 60);
                yield return new WaitForSeconds(1);
            }
            TV.SetActive(false);
            TVshadow.SetActive(false);
            LodingIcon.SetActive(true);
            callback();
        }
    }
}
