/*
 * Shows the end-of-course result page. It fetches a comma-separated score string from
 * CourseManager, parses three integers and animates them with staggered coroutines. The background
 * grows first, the three sliders fill starting at 1, 2 and 3 seconds, the stars appear from 4
 * seconds, and the cross shows at about 5.2 seconds. The quit button calls Submit, which reports
 * the module complete.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace Logic
{
    [Hotfix(HotfixFlag.Stateless)]
    public class CourseResultPage : CourseModuleBase
    {
        public Text userName;
        public CircleImage userIcon;

        public GameObject cross;

        public Slider SliderDiscipline;
        public Slider SliderCreate;
        public Slider SliderCoordinate;

        public List<GameObject> starList;

        public RectTransform BG;

        public Sprite sprite;

        public Button QuitBtn;
        
        public CourseResultPage()
        {
        }

        /// <summary>
        /// Display runs on Start, and its listener reset keeps Submit bound to QuitBtn only once if
        /// Display is called again.
        /// </summary>
        void Start()
        {
            Display();
        }
        
        public override void Display()
        {
            base.Display();
            GetUserInfo();
            QuitBtn.onClick.RemoveAllListeners();
            QuitBtn.onClick.AddListener(Submit);
        }

        [LuaCallCSharp(GenFlag.No)]
        void GetUserInfo()
        {
            // The lesson's scores come back as "law,creative,hand".
            CourseManager.GetInstance().GetCourseResult(result =>
            {
                // If there are fewer than three parts, the index throws IndexOutOfRangeException,
                // and a non-integer part makes int.Parse throw.
                string[] scores = ((string)result).Split(',');
                InterfaceShow(int.Parse(scores[0]), int.Parse(scores[1]), int.Parse(scores[2]));
            });
        }

        [LuaCallCSharp(GenFlag.No)]
        public void InterfaceShow(int dis, int cre, int coo)
        {
            StartCoroutine(Change());
            userName.text = CourseManager.GetInstance().GetUserInfo().GetNickName();
            userIcon.sprite = sprite;
            // Each score is scaled by 1/100, so a score of 85 becomes a target slider value of
            // 0.85.
            StartCoroutine(ChangeDis(dis / 100f));
            StartCoroutine(ChangeCre(cre / 100f));
            StartCoroutine(ChangeCoo(coo / 100f));
            // The float average picks the star count. For example, scores 90, 85 and 80 average
            // 85, which falls in the 80 band and gives 8 stars. Any average below 50 still shows
            // 4.
            var total = (dis + cre + coo) / 3.0f;
            if (total >= 95)
            {
                // This path activates starList[0] through starList[9], so the list needs at least
                // ten entries.
                StartCoroutine(Star(10));
            }
            else if (total >= 90)
            {
                StartCoroutine(Star(9));
            }
            else if (total >= 80)
            {
                StartCoroutine(Star(8));
            }
            else if (total >= 70)
            {
                StartCoroutine(Star(7));
            }
            else if (total >= 60)
            {
                StartCoroutine(Star(6));
            }
            else if (total >= 50)
            {
                StartCoroutine(Star(5));
            }
            else
            {
                StartCoroutine(Star(4));
            }
        }

        [LuaCallCSharp(GenFlag.No)]
        IEnumerator Change()
        {
            float maxSize = 5;
            // Five steps of 0.2 grow the scale through 0.2, 0.4, 0.6, 0.8 and 1.0, one step every
            // 0.1 seconds.
            float everySize = 1f / maxSize;
            float finalSize = 0;

            yield return new WaitForSeconds(0.1f);

            for (int i = 0; i < maxSize; i++)
            {
                finalSize += everySize;
                BG.localScale = new Vector3(finalSize, finalSize, 1);
                yield return new WaitForSeconds(0.1f);
            }

            // The waits add up to 0.1 + 0.5 + 0.1 + 4.5 = 5.2 seconds before the cross appears,
            // after the stars have started.
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(4.5f);
            cross.SetActive(true);
            StopCoroutine(Change());
        }

        [LuaCallCSharp(GenFlag.No)]
        IEnumerator ChangeDis(float num)
        {
            float maxSize = 10;
            // The value fills in ten equal steps over about one second. For example, 0.8 advances
            // by 0.08 each step.
            float everyNum = num / maxSize;
            float finalNum = 0;

            yield return new WaitForSeconds(1f);

            for (int i = 0; i < maxSize; i++)
            {
                finalNum += everyNum;
                SliderDiscipline.value = finalNum;
                yield return new WaitForSeconds(0.1f);
            }

            // Setting the exact target after the loop makes the slider end on num itself rather
            // than on the summed float steps.
            SliderDiscipline.value = num;
            StopCoroutine(ChangeDis(num));
        }

        [LuaCallCSharp(GenFlag.No)]
        IEnumerator ChangeCre(float num)
        {
            float maxSize = 10;
            float everyNum = num / maxSize;
            float finalNum = 0;
            
            // The 1, 2 and 3 second delays on the three sliders make each one start filling as the
            // previous one finishes.
            yield return new WaitForSeconds(2f);

            for (int i = 0; i < maxSize; i++)
            {
                finalNum += everyNum;
                SliderCreate.value = finalNum;
                yield return new WaitForSeconds(0.1f);
            }

            SliderCreate.value = num;
            StopCoroutine(ChangeCre(num));
        }

        [LuaCallCSharp(GenFlag.No)]
        IEnumerator ChangeCoo(float num)
        {
            float maxSize = 10;
            float everyNum = num / maxSize;
            float finalNum = 0;

            yield return new WaitForSeconds(3f);

            for (int i = 0; i < maxSize; i++)
            {
                finalNum += everyNum;
                SliderCoordinate.value = finalNum;
                yield return new WaitForSeconds(0.1f);
            }

            SliderCoordinate.value = num;
            StopCoroutine(ChangeCoo(num));
        }

        [LuaCallCSharp(GenFlag.No)]
        IEnumerator Star(int count)
        {
            int finalCount = 0;
            
            // The four-second delay starts the stars once the last slider, which began at 3
            // seconds, has finished filling.
            yield return new WaitForSeconds(4f);
            
            for (int i = 0; i < count; i++)
            {
                finalCount += 1;
                // Because finalCount equals i + 1, this activates stars 0 through count - 1 in
                // order, one every 0.1 seconds.
                starList[finalCount-1].SetActive(true);
                yield return new WaitForSeconds(0.1f);
            }

            StopCoroutine(Star(count));
        }

        public void Submit()
        {
            CourseManager.GetInstance().OnModuleComplete();
        }
    }
}
