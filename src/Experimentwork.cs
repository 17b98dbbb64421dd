/*
 * Runs a six-round experiment on the Tensimeter object, driven by Notification messages that
 * OtherCollision components post. Init resolves every child by path, sizes the ball colliders,
 * stores the starting positions of the two scale parts and subscribes four handlers: id 1 switches
 * the visible tip, id 2 hangs a ball and animates the scale, id 3 records a ball in the result
 * panel, and id 4 shows a reading image. In each round ChangeBallShow runs first. ShowResult
 * follows when the marking tween ends, then ShowResultImage resets the scale and re-arms the
 * Tensimeter collision. After six rounds a short tween and a three-second coroutine report the
 * module complete.
 */
using System.Collections;
using Core;
using DG.Tweening;
using UnityEngine;
using XLua;

/// <summary>
/// 测力计实验的流程
/// </summary>
[Hotfix]
public class Experimentwork : MonoBehaviour
{
    //提示框
    public Transform tip1;
    public Transform tip2;
    public Transform tip3;
    public Transform tip4;
    public Transform tip5;
    //测力计
    public Transform Tensimeter;
    //吊小球的墙
    public Transform wallPulley;
    //测量组件
    public Transform marking;
    //小球
    public Transform ball1;
    public Transform ball2;
    public Transform ball3;
    public Transform ball4;
    public Transform ball5;
    public Transform ball6;
    //结果显示
    public Transform resultShow;
    public Transform res1;
    public Transform res2;
    public Transform res3;
    public Transform res4;
    public Transform res5;
    public Transform res6;
    //全部加载完了的结果
    public Transform resultPanel;
    //显示小球的结果
    public Transform resImage1;
    public Transform resImage2;
    public Transform resImage3;
    public Transform resImage4;
    public Transform resImage5;
    public Transform resImage6;
    //碰撞组件
    public BoxCollider2D ballCollision1;
    public BoxCollider2D ballCollision2;
    public BoxCollider2D ballCollision3;
    public BoxCollider2D ballCollision4;
    public BoxCollider2D ballCollision5;
    public BoxCollider2D ballCollision6;
    
    public Transform text;
    /// <summary>
    /// Local positions captured in Init before any tween; ChangeBall writes them back so each round
    /// starts from the same reading.
    /// </summary>
    Vector2 _markingOldPos;
    Vector2 _wallPulleyOldPos;

    /// <summary>
    /// Incremented once per ShowResultImage call; it counts calls, not distinct names, so the sixth
    /// call of any kind ends the experiment.
    /// </summary>
    int ballAllNum = 0;//小球放的个数
    
    void Awake()
    {
        // Init runs here so the references and subscriptions exist as soon as the object is
        // created.
        Init();
    }

    public void Init()
    {
        tip1 = this.transform.Find("other/tip1");
        tip2 = this.transform.Find("other/tip2");
        tip3 = this.transform.Find("other/tip3");
        tip4 = this.transform.Find("other/tip4");
        tip5 = this.transform.Find("other/tip5");
        Tensimeter = this.transform.Find("Tensimeter");
        // wallPulley and marking are looked up under Tensimeter, so Tensimeter must be found
        // first; a missing path leaves null and every later Find on it throws.
        wallPulley = Tensimeter.Find("bg3");
        marking = Tensimeter.Find("bg2");
        
        // The ball slots are children of wallPulley, so they move with it when it is tweened.
        ball1 = wallPulley.Find("ball1");
        ball2 = wallPulley.Find("ball2");
        ball3 = wallPulley.Find("ball3");
        ball4 = wallPulley.Find("ball4");
        ball5 = wallPulley.Find("ball5");
        ball6 = wallPulley.Find("ball6");

        resultShow = Tensimeter.Find("ResultShow");
        // Reading images shown on the scale, one at a time, by ShowResult.
        resImage1 = resultShow.Find("one");
        resImage2 = resultShow.Find("two");
        resImage3 = resultShow.Find("three");
        resImage4 = resultShow.Find("four");
        resImage5 = resultShow.Find("five");
        resImage6 = resultShow.Find("six");
        
        resultPanel = this.transform.Find("ResultPanel");
        // Result panel entries; ShowResultImage switches on the first child of the matching entry.
        res1 = resultPanel.Find("one");
        res2 = resultPanel.Find("two");
        res3 = resultPanel.Find("three");
        res4 = resultPanel.Find("four");
        res5 = resultPanel.Find("five");
        res6 = resultPanel.Find("six");
        
        ballCollision1 = this.transform.Find("Ball/b1/bal1").GetComponent<BoxCollider2D>();
        // Each ball collider gets its own box size in local units, growing from 40 by 73 for ball
        // 1 to 73 by 98 for ball 6.
        ballCollision1.size = new Vector2(40, 73);
        ballCollision2 = this.transform.Find("Ball/b2/bal2").GetComponent<BoxCollider2D>();
        ballCollision2.size = new Vector2(40, 73);
        ballCollision3 = this.transform.Find("Ball/b3/bal3").GetComponent<BoxCollider2D>();
        ballCollision3.size = new Vector2(45, 77);
        ballCollision4 = this.transform.Find("Ball/b4/bal4").GetComponent<BoxCollider2D>();
        ballCollision4.size = new Vector2(58, 91);
        ballCollision5 = this.transform.Find("Ball/b5/bal5").GetComponent<BoxCollider2D>();
        ballCollision5.size = new Vector2(63, 96);
        ballCollision6 = this.transform.Find("Ball/b6/bal6").GetComponent<BoxCollider2D>();
        ballCollision6.size = new Vector2(73, 98);

        text = this.transform.Find("Text");
        _markingOldPos = marking.localPosition;
        _wallPulleyOldPos = wallPulley.localPosition;
        
        Notification.getSingleton().AddObserver(1, ChangeTips);
        Notification.getSingleton().AddObserver(2, ChangeBallShow);
        Notification.getSingleton().AddObserver(3,ShowResultImage);
        Notification.getSingleton().AddObserver(4, ShowResult);
        
        // Starts on the first tip; ChangeTips hides all five before showing one.
        ChangeTips(1);
        
    }

    #region 消息监听

    public void OnDestroy()
    {
        // Mirrors the four subscriptions in Init so the shared Notification singleton stops
        // calling this component once it is destroyed.
        Notification.getSingleton().RemoveObserver(1, ChangeTips);
        Notification.getSingleton().RemoveObserver(2, ChangeBallShow);
        Notification.getSingleton().RemoveObserver(3,ShowResultImage);
        Notification.getSingleton().RemoveObserver(4, ShowResult);
    }
    #endregion

    #region HOT

    void Update()
    {
        // Pressing A skips straight to ExperimentComplete without running any rounds.
        if (Input.GetKeyDown(KeyCode.A))
        {
            ExperimentComplete();
        }
    }

    [LuaCallCSharp(GenFlag.No)]
    public void ChangeTips(object o)
    {
        // The payload must be a boxed int, or the cast throws InvalidCastException; a value
        // outside 1 to 5 leaves every tip hidden.
        int i = (int)o;
        tip1.gameObject.SetActive(false);
        tip2.gameObject.SetActive(false);
        tip3.gameObject.SetActive(false);
        tip4.gameObject.SetActive(false);
        tip5.gameObject.SetActive(false);
        switch (i)
        {
            case 1:
                tip1.gameObject.SetActive(true);
                break;
            case 2:
                tip2.gameObject.SetActive(true);
                break;
            case 3:
                tip3.gameObject.SetActive(true);
                break;
            case 4:
                tip4.gameObject.SetActive(true);
                break;
            case 5:
                tip5.gameObject.SetActive(true);
                break;
        }
    }

    [LuaCallCSharp(GenFlag.No)]//不用管
    public void ChangeBallShow(object o)
    {
        // The payload is a ball collider name such as "bal1"; an unknown name hides every ball and
        // starts no tween.
        string str = (string)o;
        ball1.gameObject.SetActive(false);
        ball2.gameObject.SetActive(false);
        ball3.gameObject.SetActive(false);
        ball4.gameObject.SetActive(false);
        ball5.gameObject.SetActive(false);
        ball6.gameObject.SetActive(false);

        switch (str)
        {
            case "bal1":
                ball1.gameObject.SetActive(true);
                // Targets are absolute local Y values, not offsets, and both tweens last 2
                // seconds. For bal1 the wall drops to -108 and the marking to -31.55, about 76
                // units above it, a gap every case keeps roughly. Only the marking tween's
                // completion calls ShowResult, here with "one".
                wallPulley.DOLocalMoveY(-108, 2);
                marking.DOLocalMoveY(-31.55f, 2).OnComplete(()=>
                {
                    ShowResult("one");
                });
                break;
            case "bal2":
                ball2.gameObject.SetActive(true);
                wallPulley.DOLocalMoveY(-120, 2);
                marking.DOLocalMoveY(-44, 2).OnComplete(() =>
                {
                    ShowResult("two");
                });
                break;
            case "bal3":
                ball3.gameObject.SetActive(true);
                wallPulley.DOLocalMoveY(-133, 2);
                marking.DOLocalMoveY(-56.25f, 2).OnComplete(() =>
                {
                    ShowResult("three");
                });
                break;
            case "bal4":
                ball4.gameObject.SetActive(true);
                wallPulley.DOLocalMoveY(-144, 2);
                marking.DOLocalMoveY(-67.74f, 2).OnComplete(() =>
                {
                    ShowResult("four");
                });
                break;
            case "bal5":
                ball5.gameObject.SetActive(true);
                wallPulley.DOLocalMoveY(-156.7f, 2);
                marking.DOLocalMoveY(-80.15f, 2).OnComplete(() =>
                {
                    ShowResult("five");
                });
                break;
            case "bal6":
                ball6.gameObject.SetActive(true);
                wallPulley.DOLocalMoveY(-169.5f, 2);
                marking.DOLocalMoveY(-92.85f, 2).OnComplete(() =>
                {
                    ShowResult("six");
                });
                break;

        }
    }
    
    /// <summary>
    /// 当放的小球和读的数字对应时，显示小球图片
    /// </summary>
    /// <param name="o"></param>
    public void ShowResult(object o)
    {
        // Reached from the marking tween or through message id 4. It hides all six reading images
        // and shows the named one, then tip 4; an unknown name still ends on tip 4.
        string str = (string) o;
        resImage1.gameObject.SetActive(false);
        resImage2.gameObject.SetActive(false);
        resImage3.gameObject.SetActive(false);
        resImage4.gameObject.SetActive(false);
        resImage5.gameObject.SetActive(false);
        resImage6.gameObject.SetActive(false);
        
        switch (str)
        {
            case "one":
                resImage1.gameObject.SetActive(true);
                break;
            case "two":
                resImage2.gameObject.SetActive(true);
                break;
            case "three":
                resImage3.gameObject.SetActive(true);
                break;
            case "four":
                resImage4.gameObject.SetActive(true);
                break;
            case "five":
                resImage5.gameObject.SetActive(true);
                break;
            case "six":
                resImage6.gameObject.SetActive(true);
                break;

        }

        ChangeTips(4);
    }

    /// <summary>
    /// 结果放完 对小球重新初始化
    /// </summary>
    public void ChangeBall()
    {
        // Hides the hung ball and snaps both scale parts back to their Init positions, so the next
        // ChangeBallShow tween starts from rest.
        ball1.gameObject.SetActive(false);
        ball2.gameObject.SetActive(false);
        ball3.gameObject.SetActive(false);
        ball4.gameObject.SetActive(false);
        ball5.gameObject.SetActive(false);
        ball6.gameObject.SetActive(false);
        wallPulley.localPosition = _wallPulleyOldPos;
        marking.localPosition = _markingOldPos;
    }

    private void ExperimentComplete()
    {
        Debug.Log("结束");
        // Reports completion to the course manager; reached by the A key or at the end of
        // ExperimentOver.
        Logic.CourseManager.GetInstance().OnModuleComplete();
    }

    /// <summary>
    /// 显示结果框
    /// </summary>
    /// <param name="o"></param>
    public void ShowResultImage(object o)
    {
        // Marks the named result panel entry by activating its first child; the entry needs at
        // least one child, or GetChild throws.
        string str = (string) o;
        Debug.Log(str);
        switch (str)
        {
            case "one":
                res1.GetChild(0).gameObject.SetActive(true);
                break;
            case "two":
                res2.GetChild(0).gameObject.SetActive(true);
                break;
            case "three":
                res3.GetChild(0).gameObject.SetActive(true);
                break;
            case "four":
                res4.GetChild(0).gameObject.SetActive(true);
                break;
            case "five":
                res5.GetChild(0).gameObject.SetActive(true);
                break;
            case "six":
                res6.GetChild(0).gameObject.SetActive(true);
                break;

        }

        // Resets the scale, shows tip 5 and re-arms Tensimeter. Its OtherCollision destroys itself
        // after hanging a ball, so the block below adds one back, or re-enables one that still
        // exists.
        ChangeBall();
        ChangeTips(5);
        
        //判断 显示碰撞组件
        if (Tensimeter.GetComponent<OtherCollision>() != null)
        {
            Tensimeter.GetComponent<OtherCollision>().enabled = true;
        }
        else
        {
            Tensimeter.gameObject.AddComponent<OtherCollision>();
        }

        ballAllNum += 1;//小球++
        // On the sixth call the Text object slides to local X 10 over one second, and only then is
        // ExperimentOver started by name.
        if (ballAllNum>=6)//加载完了
        {
            text.DOLocalMoveX(10, 1).OnComplete(() =>
            {
                StartCoroutine("ExperimentOver");
            });
            
        }
    }
    /// <summary>
    /// 实验结束
    /// </summary>
    /// <returns></returns>
    IEnumerator ExperimentOver()
    {
        Debug.Log("3s后关闭界面");
        // Waits three seconds of scaled game time before completing the module.
        yield return new WaitForSeconds(3);
        ExperimentComplete();
    }
    #endregion
}
