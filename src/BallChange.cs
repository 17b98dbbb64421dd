/*
 * Runs a ball-colouring round: the player picks one of three scenes (or the first starts by itself
 * after 30 seconds), and a row of buckets is built from that scene's palette. The player drags a
 * white ball and lets it fall; when NOTIFY_CHANGE_BALL_COLOR names a bucket, the ball fades to
 * that bucket's colour over four seconds. The coloured ball is then dragged onto the board area
 * and falls again, and NOTIFY_BALL_GRAY_SHOW reveals the matching board piece and brings out the
 * next ball. Update handles touch and mouse dragging, guarded by the shared flags isDrag,
 * isCanRay, isColoring and isToColor. Once RenderSketchpad has counted down every bucket the round
 * succeeds; if the 300-second countdown ends first it fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Core;
using XLua;
using Logic;

/// <summary>
/// Marks the class for xLua hotfix injection, so its methods can be replaced from Lua at runtime.
/// </summary>
[Hotfix]
public class BallChange : CourseModuleBase
{
    /// <summary>
    /// Numbers the three scenes 1 to 3, the same values used by experimentNum and the toggle names.
    /// </summary>
    public enum TextureType
    {
        _texture1 = 1,
        _texture2 = 2,
        _texture3 = 3
    }


    private GameObject choseTexture;
    private Transform toggleParent;
    private Toggle button1;
    private Toggle button2;
    private Toggle button3;
    private Image image;
    private GameObject bucketPrefab;
    private Transform bucketParent;
    private Transform ballPrefab;
    private SpriteRenderer ball_gray;
    private Animator ballAni;
    private Animator bucketAni;

    private Transform textureScence1;
    private Transform textureScence2;
    private Transform textureScence3;
    private Transform textureScence;

    /// <summary>
    /// Spawn and return point of the ball, set in Init 0.1 to the right of the "guan" object.
    /// </summary>
    private Vector3 ballOldPos;
    private int ballWaitTimes = 3;
    private bool isDrag;
    private new Camera camera;
    private Canvas canvas;

    private Rigidbody ballRigidbody;

    private string shouldDeleteName;
    private string renderName;

    private Image gravity;

    /// <summary>
    /// Buckets still to be used this round; starts at the palette size and drops by one for each
    /// finished board piece.
    /// </summary>
    private int allBucketNum;
    private bool isCanRay = true;

    private Transform hand;

    private int bucketIndex;
    /// <summary>
    /// Round length in seconds for TimeCountDown.
    /// </summary>
    private int allTime = 300;

    private Text timeText;

    private bool isSuccess;
    private bool isGameOver;

    private int bucketNum;

    /// <summary>
    /// Local position of the first bucket; AddBucket steps from here.
    /// </summary>
    private Vector3 selfVec = new Vector3(-435, -19, 0);
    /// <summary>
    /// isColoring lets SetBallColor run only one colouring at a time. isToColor is true while the
    /// ball carries a colour and must go to the board, and it chooses which release and hint rules
    /// apply.
    /// </summary>
    private bool isColoring = true;
    private bool isToColor;

    /// <summary>
    /// Defaults to 1, so the 30-second auto-start uses the first scene and palette.
    /// </summary>
    private int experimentNum = 1;

    /// <summary>
    /// Palette of the current round; index i colours bucket i.
    /// </summary>
    private List<Color> texture = new List<Color>();
    private List<Color> oldTexture = new List<Color>();

    public Transform headList;
    public Transform headPrefab;
    public Transform start;
    public Transform end;

    private Tool.AudioClipManager audioClipManager;

    private TrailRenderer trail;

    private Coroutine coroutineTime;
    /// <summary>
    /// Init runs on every Display, so each display replaces the toggle listeners and starts new
    /// timers.
    /// </summary>
    public override void Display()
    {
        base.Display();

        Init();
    }

    public void Init()
    {
        // The shared manager holds the lesson's sounds; a new one each showing would add another listener per code.
        audioClipManager = Core.Singleton<Tool.AudioClipManager>.getSingleton();

        choseTexture = transform.Find("ChoseTexture").gameObject;
        toggleParent = choseTexture.transform.Find("Scroll View/Viewport/Content");


        bucketPrefab = transform.Find("bucket_cube").gameObject;
        bucketParent = transform.Find("Texture1/bucket");

        textureScence1 = transform.Find("Texture1");
        textureScence2 = transform.Find("Texture2");
        textureScence3 = transform.Find("Texture3");

        textureScence = textureScence1;

        ballPrefab = transform.Find("ball_cube");
        ball_gray = ballPrefab.Find("ball_gray").GetComponent<SpriteRenderer>();
        ballAni = ballPrefab.GetComponent<Animator>();

        ballPrefab.position = transform.Find("guan").position;

        ballOldPos = new Vector3(ballPrefab.transform.position.x + 0.1f, ballPrefab.transform.position.y, ballPrefab.transform.position.z);

        canvas = UIManager.GetInstance().mainCanvas;

        camera = UIManager.GetInstance().mainCamera;

        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

        ballRigidbody = ballPrefab.GetComponent<Rigidbody>();

        gravity = transform.Find("gravity").GetComponent<Image>();

        hand = transform.Find("hand");

        timeText = transform.Find("Time").GetComponent<Text>();

        headList = transform.Find("HeadList");

        trail = ballPrefab.Find("trail").GetComponent<TrailRenderer>();

        button1 = toggleParent.Find("1").GetComponent<Toggle>();
        button2 = toggleParent.Find("2").GetComponent<Toggle>();
        button3 = toggleParent.Find("3").GetComponent<Toggle>();

        // Cleared before they are added, so a module shown again keeps one listener per toggle.
        button1.onValueChanged.RemoveAllListeners();
        button2.onValueChanged.RemoveAllListeners();
        button3.onValueChanged.RemoveAllListeners();
        button1.onValueChanged.AddListener(ChoseTexture);
        button2.onValueChanged.AddListener(ChoseTexture);
        button3.onValueChanged.AddListener(ChoseTexture);

        // These handlers are added on every Display and removed in Hiding, so the two places must
        // stay matched.
        Notification.getSingleton().AddObserver((int)Notification.Type.NOTIFY_CHANGE_BALL_COLOR, SetBallColor);
        Notification.getSingleton().AddObserver((int)Notification.Type.NOTIFY_BALL_GRAY_SHOW, RenderSketchpad);

        // A module shown again after a game over starts a live round; otherwise Update stops every
        // new coroutine.
        isGameOver = false;

        // If no toggle is chosen, JoinBallChange runs by itself after 30 seconds with the default
        // experimentNum; ChoseTexture cancels this timer.
        Invoke("JoinBallChange", 30);

        // Started from the enumerator rather than by name, so Update's StopCoroutine("TimeClock")
        // calls do not stop this one; only StopAllCoroutines does.
        coroutineTime = StartCoroutine(TimeClock(3));

        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, "bg");
    }

    //选择参与实验方式
    [LuaCallCSharp(GenFlag.No)]
    public void ChoseTexture(bool ison)
    {
        string name = string.Empty;

        // Listeners also fire when a toggle turns off, and only the "on" event acts. The scan
        // takes the first child toggle that is on, and its name "1", "2" or "3" picks the scene,
        // experimentNum and bucket parent. Any other name keeps the previous choice.
        if (ison)
        {
            for (int i = 0; i < toggleParent.childCount; i++)
            {
                Transform toggle = toggleParent.GetChild(i).transform;

                if (toggle.GetComponent<Toggle>().isOn)
                {
                    name = toggle.name;
                    break;
                }
            }

            switch (name)
            {
                case "1":
                    experimentNum = 1;
                    textureScence = textureScence1;
                    bucketParent = transform.Find("Texture1/bucket");
                    break;
                case "2":
                    experimentNum = 2;
                    textureScence = textureScence2;
                    bucketParent = transform.Find("Texture2/bucket");
                    break;
                case "3":
                    experimentNum = 3;
                    textureScence = textureScence3;
                    bucketParent = transform.Find("Texture3/bucket");
                    break;
            }

            if (experimentNum != 0)
            {

                // Drops the pending auto-start so it cannot start the round again; JoinBallChange
                // also hides the chooser.
                CancelInvoke();
                JoinBallChange();
            }
        }
    }

    //参与学生
    [LuaCallCSharp(GenFlag.No)]
    public void JoinBallChange()
    {

        transform.Find("guan").GetComponent<Image>().enabled = true;
        // Started by name with allTime (300 seconds), so StopCorFunction can stop it by that name.
        StartCoroutine("TimeCountDown", allTime);

        // AddColor must come before AddBucket, because the buckets are built from the palette it
        // fills.
        AddColor(experimentNum);

        AddBucket();

        choseTexture.SetActive(false);

        TextureExperiment();

        headList.gameObject.SetActive(true);

        Notification.getSingleton().Post((int)Notification.Type.NOTIFY_CAN_WALK, string.Empty);

        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "start");
    }

    //添加颜色
    [LuaCallCSharp(GenFlag.No)]
    public void AddColor(int type)
    {
        // Each round starts from an empty palette, so a later round does not add to the last one.
        texture.Clear();
        // Cases 1 and 2 load five colours each and case 3 loads four, so allBucketNum becomes 5, 5
        // or 4. Any other type leaves the palette empty and allBucketNum unchanged.
        switch (type)
        {
            case 1:
                texture.Add(Tool.TextureHelper.HexToColor("32e9e3ff"));
                texture.Add(Tool.TextureHelper.HexToColor("292f5fff"));
                texture.Add(Tool.TextureHelper.HexToColor("ffa633ff"));
                texture.Add(Tool.TextureHelper.HexToColor("ff313bff"));
                texture.Add(Tool.TextureHelper.HexToColor("ffffffff"));

                allBucketNum = texture.Count;
                break;
            case 2:
                texture.Add(Tool.TextureHelper.HexToColor("4c147fff"));
                texture.Add(Tool.TextureHelper.HexToColor("00f363ff"));
                texture.Add(Tool.TextureHelper.HexToColor("fefa57ff"));
                texture.Add(Tool.TextureHelper.HexToColor("ff313bff"));
                texture.Add(Tool.TextureHelper.HexToColor("15a6ffff"));

                allBucketNum = texture.Count;
                break;
            case 3:
                texture.Add(Tool.TextureHelper.HexToColor("43ddf7ff"));
                texture.Add(Tool.TextureHelper.HexToColor("c1ff2dff"));
                texture.Add(Tool.TextureHelper.HexToColor("9d4cffff"));
                texture.Add(Tool.TextureHelper.HexToColor("ffffffff"));
                allBucketNum = texture.Count;
                break;
        }


        // bucketIndex keeps the starting count while allBucketNum drops, so ShowBallPrefab
        // recognises the first ball of a round when the two are equal.
        bucketIndex = allBucketNum;
    }

    //添加桶
    [LuaCallCSharp(GenFlag.No)]
    public void AddBucket()
    {
        // Buckets sit in a row under bucketParent, 180 units apart, starting at selfVec. Five
        // buckets get local x -435, -255, -75, 105 and 285, all at y -19.
        Vector3 addVec = selfVec;

        for (int i = 0; i < texture.Count; i++)
        {
            GameObject bucket = Instantiate(bucketPrefab, bucketParent);

            bucket.SetActive(true);

            // The name is the palette index: SetBallColor parses it back to pick the colour, and
            // RenderSketchpad adds one to find the board piece.
            bucket.name = i.ToString();

            if (i == 0)
            {
                bucket.transform.localPosition = addVec;
            }
            else
            {
                addVec = new Vector3(addVec.x + 180, addVec.y, 0);

                bucket.transform.localPosition = addVec;
            }
            ChangeBucketColor(bucket.transform, texture[i]);
        }
    }

    //桶换皮肤
    [LuaCallCSharp(GenFlag.No)]
    public void ChangeBucketColor(Transform ball, Color color)
    {
        // Takes either the ball or a bucket. The ball, matched by the name "ball_cube", gets the
        // gradual ChangeBallColor coroutine. Anything with an Animator is tinted at once as a
        // bucket, and any other transform is left alone.
        if (ball.name == "ball_cube")
        {
            Debug.Log("ball.name = " + ball.name);

            StartCoroutine("ChangeBallColor", color);
        }
        else if (ball.GetComponent<Animator>())
        {
            ball.transform.Find("bucket_back/bucket_front_color").GetComponent<Image>().color = color;
            ball.transform.Find("bucket_back/bucket_color").GetComponent<Image>().color = color;

            Transform bucketBack = ball.transform.Find("bucket_back");

            // Starts at index 1, so the first child of bucket_back keeps its own colour while
            // every later child with an Image is tinted.
            for (int i = 1; i < bucketBack.childCount; i++)
            {
                Transform child = bucketBack.GetChild(i);

                if (child != null && child.GetComponent<Image>())
                {
                    child.GetComponent<Image>().color = color;
                }
            }
        }
    }

    //开始实验
    [LuaCallCSharp(GenFlag.No)]
    public void TextureExperiment()
    {
        textureScence.gameObject.SetActive(true);
        ballPrefab.gameObject.SetActive(true);

        // Each new ball starts white with gravity off, so ChangeBallColor later fades from white
        // to the bucket colour.
        ballRigidbody.useGravity = false;
        ball_gray.material.color = Color.white;
        trail.startColor = Color.white;
        trail.endColor = Color.white;

        ShowBallPrefab();
    }
    [LuaCallCSharp(GenFlag.No)]
    public void ShowBallPrefab()
    {
        // The ball pops in at ballOldPos from scale zero, moving to world y -0.5 and growing to 23
        // in half a second. Its velocity is zeroed so HandTips and the pickup check see it at
        // rest.
        ballPrefab.transform.position = ballOldPos;
        ballPrefab.transform.localScale = Vector3.zero;

        ballPrefab.gameObject.SetActive(true);

        transform.Find("Place").gameObject.SetActive(false);

        ballPrefab.transform.DOMoveY(-0.5f, 0.5f);

        ballRigidbody.velocity = Vector3.zero;

        ballPrefab.transform.DOScale(23, 0.5f).OnComplete(() =>
        {
            ballPrefab.transform.Find("ball_gray").localScale = Vector3.one;

            // True only for the first ball of a round, so the unprompted hand hint plays once,
            // while the clock starts for every ball.
            if (bucketIndex == allBucketNum)
            {
                HandTips();
            }
            SelfMoveTime();
        });
    }

    //小手提示
    [LuaCallCSharp(GenFlag.No)]
    public void HandTips()
    {

        // Hints only when the ball is not held and has no x or y velocity.
        if (!isDrag && !(ballRigidbody.velocity.y != 0 || ballRigidbody.velocity.x != 0))
        {
            // A coloured ball is pointed up towards world (0, 4); an uncoloured one is pointed
            // towards bucketParent's first child.
            if (isToColor)
            {
                hand.transform.position = ballPrefab.position;
                hand.transform.localPosition = new Vector3(hand.localPosition.x, hand.localPosition.y, 0);

                hand.gameObject.SetActive(true);

                hand.DOMove(new Vector3(0, 4, hand.position.z), 1f).OnComplete(() =>
                {
                    hand.gameObject.SetActive(false);
                });
            }
            else
            {
                hand.transform.position = ballPrefab.position;
                hand.transform.localPosition = new Vector3(hand.localPosition.x, hand.localPosition.y, 0);

                hand.gameObject.SetActive(true);

                Vector3 vec = bucketParent.GetChild(0).transform.position;

                hand.DOMove(new Vector3(vec.x, vec.y, vec.z), 1f).OnComplete(() =>
                {
                    hand.gameObject.SetActive(false);
                });
            }

            Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "tips");
        }
    }

    //倒计时
    [LuaCallCSharp(GenFlag.No)]
    public void SelfMoveTime()
    {
        // Started by name so that Update's StopCoroutine("TimeClock") can stop it when a drag
        // begins.
        StartCoroutine("TimeClock", 3);
    }

    //小球移动
    [LuaCallCSharp(GenFlag.No)]
    public void SetBallMoving()
    {
        // Plays the move trigger and restarts the clock by name, which makes TimeClock repeat
        // while the ball stays held.
        ballAni.SetTrigger("isMove");
        HandTips();
        SelfMoveTime();
    }

    //小球更改颜色
    [LuaCallCSharp(GenFlag.No)]
    public void SetBallColor(object o)
    {
        string name = (string)o;

        Debug.Log("isColoring = " + isColoring);

        // This flag stays false from here until RenderSketchpad runs, so further bucket
        // notifications are ignored in between.
        if (!isColoring)
        {
            return;
        }

        isColoring = false;

        // Stops Update from picking up the ball until ChangeBallColor finishes.
        isCanRay = false;

        // shouldDeleteName is cleared once Update destroys the used bucket; renderName stays set
        // so RenderSketchpad can show the matching board piece.
        shouldDeleteName = name;
        renderName = name;

        ballAni.SetTrigger("isColor");

        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "change");
        bucketParent.Find(shouldDeleteName).GetComponent<Animator>().SetTrigger("isBoiling");
        // Sets the ball 0.2 above the chosen bucket, keeping the ball's own z.
        ballPrefab.transform.position = new Vector3(bucketParent.Find(shouldDeleteName).position.x, bucketParent.Find(shouldDeleteName).position.y + 0.2f, ballPrefab.position.z);

        Debug.Log("name = " + name);

        // The name is the bucket's palette index, so "2" gives texture[2]; a name that is not a
        // number, or is out of range, throws.
        Color color = texture[int.Parse(name)];
        Debug.Log("color = " + color);

        ChangeBucketColor(ballPrefab, color);
    }

    [LuaCallCSharp(GenFlag.No)]
    public void SetBallFall()
    {
        // Plays the fall animation now and the "correct" sound half a second later through
        // WaitPlayAudio.
        ballAni.SetTrigger("isFall");

        StartCoroutine("WaitPlayAudio");
    }

    [LuaCallCSharp(GenFlag.No)]
    public void FixedUpdate()
    {

    }

    [LuaCallCSharp(GenFlag.No)]
    public void Update()
    {
        //手机
        if (Input.touchCount > 1)
        {
            if (isDrag)
            {
                ballPrefab.GetComponent<SphereCollider>().enabled = false;
                ballRigidbody.useGravity = true;
            }
            return;
        }
        else if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began && !isGameOver)
            {
                // 构建一条射线
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);

                RaycastHit raycastHit;

                if (Physics.Raycast(ray, out raycastHit))
                {

                    // The ball can be picked up only when the ray hits it, it has no vertical
                    // velocity, and no colouring is running.
                    if (raycastHit.transform.name == "ball_cube" && ballRigidbody.velocity.y == 0 && isCanRay)
                    {
                        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, "big");

                        base.StopCoroutine("TimeClock");

                        // While held, the ball grows from 23 to 25, has gravity and its collider
                        // off, and is sorted in front with order 1.
                        ballPrefab.transform.localScale = new Vector3(25, 25, 1);

                        ballRigidbody.useGravity = false;
                        ballPrefab.GetComponent<SphereCollider>().enabled = false;
                        isDrag = true;

                        ChangeBallAndChildrenSort(ballPrefab, 1);
                    }
                }
                else
                {
                    Debug.Log("射线没有碰撞");
                }
            }
        }

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Moved)
            {
                if (isDrag)
                {
                    Vector3 worldPosition = Vector3.zero;
                    // Projects the finger's screen point onto the canvas plane; the ball follows
                    // it whenever the projection succeeds.
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.GetComponent<RectTransform>(), Input.mousePosition, GameObject.Find("Main Camera").GetComponent<Camera>(), out worldPosition))
                    {
                        ballPrefab.transform.position = worldPosition;
                    }

                    if (isToColor)
                    {
                        // Lifting a coloured ball above y -1.5 destroys the bucket it was coloured
                        // in. This happens once, because the name is then cleared.
                        if (ballPrefab.transform.position.y > -1.5 && shouldDeleteName != null)
                        {
                            Destroy(bucketParent.Find(shouldDeleteName).gameObject);
                            shouldDeleteName = null;
                        }
                    }

                }
            }
        }

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Ended)
            {
                if (isDrag)
                {
                    bool isPlaced = false;

                    Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, "big");

                    isDrag = false;

                    // Release restores scale 23 and sort order 0 before either drop path runs.
                    ballPrefab.transform.localScale = new Vector3(23, 23, 1);

                    ChangeBallAndChildrenSort(ballPrefab, 0);

                    // An uncoloured ball is simply dropped: gravity and the collider come back on,
                    // with a downward velocity of 2.
                    if (!isToColor)
                    {
                        ballRigidbody.useGravity = true;
                        ballPrefab.GetComponent<SphereCollider>().enabled = true;

                        ballRigidbody.velocity = new Vector3(0, -2, 0);
                    }

                    if (isToColor)
                    {
                        // A coloured ball counts as placed only within y 3 to 50 and x -4.1 to
                        // 5.6. The mouse path below uses x -4.8 to 7.2 instead.
                        if (ballPrefab.transform.position.y > 3 && ballPrefab.transform.position.y < 50)
                        {
                            if (ballPrefab.transform.position.x > -4.1 && ballPrefab.transform.position.x < 5.6)
                            {
                                ballRigidbody.useGravity = false;

                                transform.Find("Place").gameObject.SetActive(true);
                                SetBallFall();


                                // Puts the gravity image 1 below the ball at local z 0. WaitTime
                                // then flashes it and lets the ball fall onto the board.
                                gravity.transform.position = new Vector3(ballPrefab.position.x, ballPrefab.position.y - 1, 0);
                                gravity.transform.localPosition = new Vector3(gravity.transform.localPosition.x, gravity.transform.localPosition.y, 0);

                                StartCoroutine("WaitTime", 1);
                                isPlaced = true;
                            }
                        }
                    }

                    // If the board was missed, the coloured ball goes back to ballOldPos and
                    // regrows over one second, then restarts the clock. It keeps its colour, since
                    // isToColor stays true.
                    if (isToColor && !isPlaced)
                    {
                        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "home");

                        ballPrefab.GetComponent<SphereCollider>().enabled = true;
                        ballRigidbody.useGravity = false;
                        ballPrefab.transform.position = ballOldPos;
                        ballPrefab.transform.localScale = Vector3.zero;

                        transform.Find("Place").gameObject.SetActive(false);

                        ballPrefab.transform.DOMoveY(-0.5f, 1f);
                        ballPrefab.transform.DOScale(23, 1).OnComplete(() =>
                        {
                            SelfMoveTime();
                        });

                        ballRigidbody.velocity = Vector3.zero;

                        HandTips();
                    }
                }
            }
        }

        //编辑器
        if (Input.GetMouseButtonDown(0) && !isGameOver)
        {
            // 构建一条射线
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit))
            {

                // Uses the same three pickup conditions as the touch path, and sets the same
                // state.
                if (raycastHit.transform.name == "ball_cube" && ballRigidbody.velocity.y == 0 && isCanRay)
                {
                    Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_START, "big");

                    base.StopCoroutine("TimeClock");

                    ballPrefab.transform.localScale = new Vector3(25, 25, 1);

                    ballRigidbody.useGravity = false;
                    ballPrefab.GetComponent<SphereCollider>().enabled = false;
                    isDrag = true;

                    ChangeBallAndChildrenSort(ballPrefab, 1);
                }
            }
            else
            {
                Debug.Log("射线没有碰撞");
            }
        }

        if (Input.GetMouseButton(0) && isDrag)
        {
            Vector3 worldPosition = Vector3.zero;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.GetComponent<RectTransform>(), Input.mousePosition, camera, out worldPosition))
            {
                ballPrefab.transform.position = worldPosition;
            }

            if (isToColor)
            {
                if (ballPrefab.transform.position.y > -1.5 && shouldDeleteName != null)
                {
                    Destroy(bucketParent.Find(shouldDeleteName).gameObject);
                    shouldDeleteName = null;
                }
            }
        }

        if (Input.GetMouseButtonUp(0) && isDrag)
        {
            bool isPlaced = false;

            Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PLAY_LOOP_END, "big");

            isDrag = false;

            ballPrefab.transform.localScale = new Vector3(23, 23, 1);

            ChangeBallAndChildrenSort(ballPrefab, 0);

            if (!isToColor)
            {
                ballPrefab.GetComponent<SphereCollider>().enabled = true;
                ballRigidbody.useGravity = true;

                ballRigidbody.velocity = new Vector3(0, -2, 0);
            }

            if (isToColor)
            {
                if (ballPrefab.transform.position.y > 3 && ballPrefab.transform.position.y < 50)
                {
                    if (ballPrefab.transform.position.x > -4.8 && ballPrefab.transform.position.x < 7.2)
                    {
                        ballRigidbody.useGravity = false;

                        transform.Find("Place").gameObject.SetActive(true);
                        SetBallFall();


                        gravity.transform.position = new Vector3(ballPrefab.position.x, ballPrefab.position.y - 1, 0);
                        gravity.transform.localPosition = new Vector3(gravity.transform.localPosition.x, gravity.transform.localPosition.y, 0);

                        StartCoroutine("WaitTime", 1);
                        isPlaced = true;
                    }
                }
            }
            if (isToColor && !isPlaced)
            {

                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "home");

                //小球
                ballPrefab.GetComponent<SphereCollider>().enabled = true;
                ballRigidbody.useGravity = false;
                ballPrefab.transform.position = ballOldPos;
                ballPrefab.transform.localScale = Vector3.zero;

                transform.Find("Place").gameObject.SetActive(false);

                ballPrefab.transform.DOMoveY(-0.5f, 1f);
                ballPrefab.transform.DOScale(23, 1).OnComplete(() =>
                {
                    SelfMoveTime();
                });

                ballRigidbody.velocity = Vector3.zero;

                HandTips();

            }
        }


        // A right click only logs the pointer's canvas position and the ball's positions.
        if (Input.GetMouseButtonDown(1))
        {
            Vector3 worldPosition = Vector3.zero;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.GetComponent<RectTransform>(), Input.mousePosition, camera, out worldPosition))
            {
                Debug.Log("鼠标坐标 = " + worldPosition);
                Debug.Log("guan = " + transform.Find("guan").position);
                Debug.Log("ball = " + ballPrefab.position);

                Debug.Log("ballOldPos = " + ballOldPos);
            }
        }

        if (ballPrefab)
        {
            // A ball that falls below y -20, such as one let go with its collider off, is sent
            // back to ballOldPos the same way, but without a hand hint.
            if (ballPrefab.transform.position.y < -20 && !isGameOver)
            {
                Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "home");

                //小球
                ballPrefab.GetComponent<SphereCollider>().enabled = true;
                ballRigidbody.useGravity = false;
                ballPrefab.transform.position = ballOldPos;
                ballPrefab.transform.localScale = Vector3.zero;

                transform.Find("Place").gameObject.SetActive(false);

                ballPrefab.transform.DOMoveY(-0.5f, 1f);
                ballPrefab.transform.DOScale(23, 1).OnComplete(() =>
                {
                    SelfMoveTime();
                });

                ballRigidbody.velocity = Vector3.zero;
            }
        }

        // Runs every frame after GameOver sets the flag, stopping coroutines and clearing buckets
        // each time. In this class only Init sets the flag back to false.
        if (isGameOver)
        {
            DeleAllGameObject();
        }
    }

    //小球渲染画板
    [LuaCallCSharp(GenFlag.No)]
    private void RenderSketchpad(object name)
    {
        // Runs on NOTIFY_BALL_GRAY_SHOW and reopens colouring for the next ball. The argument is
        // ignored; renderName picks the piece, so bucket "0" shows "ban/1".
        isColoring = true;
        isToColor = false;

        if (renderName != null)
        {
            Debug.Log("name = " + renderName);

            textureScence.Find("ban/" + (int.Parse(renderName) + 1)).gameObject.SetActive(true);
        }

        // With palette 3, the fourth finished piece takes allBucketNum from 4 to 0, and the round
        // ends as a success after 2 seconds. While buckets remain, a fresh white ball comes after
        // 1 second.
        allBucketNum--;

        if (allBucketNum > 0)
        {
            Invoke("TextureExperiment", 1);
        }
        else
        {
            isSuccess = true;

            ballPrefab.gameObject.SetActive(false);
            ballPrefab.GetComponent<SphereCollider>().enabled = false;

            Invoke("GameOver", 2);
        }
    }

    //更改图层
    [LuaCallCSharp(GenFlag.No)]
    private void ChangeBallAndChildrenSort(Transform tra, int oderLayer)
    {
        if (tra == null)
        {
            return;
        }

        // Throws if tra has no SortingGroup. The order is 1 while dragging, 0 at rest and -1 after
        // game over.
        tra.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = oderLayer;
    }

    [LuaCallCSharp(GenFlag.No)]
    private void GameOver()
    {
        // Setting the flag blocks new pickups and starts Update's per-frame cleanup. The result
        // image fades in through DOTween, which is not a coroutine, so that cleanup does not stop
        // it.
        isGameOver = true;

        transform.Find("gameover").gameObject.SetActive(true);

        if (isSuccess)
        {
            Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "over");

            transform.Find("gameover/success").GetComponent<Image>().DOColor(Color.white, 1f);
        }
        else
        {
            Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "lose");

            transform.Find("gameover/fail").GetComponent<Image>().DOColor(Color.white, 1f);
        }

    }

    [LuaCallCSharp(GenFlag.No)]
    private void DeleAllGameObject()
    {
        StopAllCoroutines();
        hand.gameObject.SetActive(false);
        ChangeBallAndChildrenSort(ballPrefab, -1);

        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // stable through this loop.
        for (int i = 0; i < bucketParent.childCount; i++)
        {
            if (bucketParent.GetChild(i))
            {
                Destroy(bucketParent.GetChild(i).gameObject);
            }
        }

    }

    /// <summary>
    /// Turns a screen x, y into a world point on rect's plane and returns the Unity call's result,
    /// which is false when the point cannot be projected.
    /// </summary>
    public static bool ScreenPointToWorldPoint(RectTransform rect, float x, float y, Camera camera, out Vector3 worldPoint)
    {
        Vector2 portisonOnScreen = new Vector2(x, y);
        return RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, portisonOnScreen, camera, out worldPoint);
    }

    public void WaitLuaFunction(string method, float num)
    {
        // Invokes any method of this component by name after num seconds; CancelInvoke in
        // ChoseTexture or Hiding drops it.
        Invoke(method, num);
    }

    public void StopCorFunction(string str, float num)
    {
        Debug.Log("str = " + str);
        Debug.Log("num = " + num);

        // A num of 1 stops only the coroutines started under that name, such as TimeClock or
        // TimeCountDown when started by string; any other value stops all of them.
        if (num == 1)
        {
            StopCoroutine(str);
        }
        else
        {
            StopAllCoroutines();
        }
    }

    public override void Hiding()
    {
        base.Hiding();

        // Unregisters the two handlers Init adds, so each Display and Hiding pair leaves none
        // behind.
        Notification.getSingleton().RemoveObserver((int)Notification.Type.NOTIFY_CHANGE_BALL_COLOR, SetBallColor);
        Notification.getSingleton().RemoveObserver((int)Notification.Type.NOTIFY_BALL_GRAY_SHOW, RenderSketchpad);

        StopAllCoroutines();
        // The pending 30-second start goes too; Init sets a new one on the next Display.
        CancelInvoke();
    }

    //小球计时器
    [LuaCallCSharp(GenFlag.No)]
    public IEnumerator TimeClock(int timeCount)
    {

        // After the wait, this acts only if the ball is still held; SetBallMoving then restarts
        // the clock, repeating every three seconds.
        yield return new WaitForSeconds(timeCount);

        if (isDrag)
        {
            SetBallMoving();
            yield return new WaitForSeconds(0);
        }
    }

    //小球颜色更改
    [LuaCallCSharp(GenFlag.No)]
    public IEnumerator ChangeBallColor(Color color)
    {
        // Each channel moves a quarter of the gap per second. From white (r 1) to r 0.2 the step
        // is 0.2, giving 0.8, 0.6, 0.4 and 0.2. Alpha is set to 1 at each step.
        float changeColorR = (ball_gray.material.color.r - color.r) / 4;
        float changeColorG = (ball_gray.material.color.g - color.g) / 4;
        float changeColorB = (ball_gray.material.color.b - color.b) / 4;

        for (int i = 0; i < 4; i++)
        {
            Debug.Log("color1 = " + color);

            ball_gray.material.color = new Color(ball_gray.material.color.r - changeColorR, ball_gray.material.color.g - changeColorG, ball_gray.material.color.b - changeColorB);

            yield return new WaitForSeconds(1);
        }

        // Sets the exact target after the steps, then re-enables pickup and marks the ball as
        // coloured, so Update applies the board-placement rules.
        ball_gray.material.color = color;
        trail.startColor = color;
        trail.endColor = Color.white;

        isToColor = true;
        isCanRay = true;

        StopCoroutine("ChangeBallColor");

        SelfMoveTime();

        yield return new WaitForSeconds(0);
    }

    //倒计时结束
    [LuaCallCSharp(GenFlag.No)]
    public IEnumerator TimeCountDown(int second)
    {
        // Shows 300 down to 1, one number per second; 0 is never shown. Reaching the end counts as
        // a loss, so isSuccess is set false before GameOver.
        while (second > 0)
        {
            timeText.text = second.ToString();
            yield return new WaitForSeconds(1);
            second--;
        }

        isSuccess = false;

        GameOver();

        yield return new WaitForSeconds(0);
    }

    //等待倒数
    [LuaCallCSharp(GenFlag.No)]
    public IEnumerator WaitTime(int time)
    {
        // After the wait, the gravity image fades to white and back to clear, 0.25 seconds each.
        // Only when that ends does the ball get gravity, its collider and a downward velocity of
        // 2.
        yield return new WaitForSeconds(0);

        yield return new WaitForSeconds(time);

        gravity.DOColor(Color.white, 0.25f).OnComplete(() =>
        {
            gravity.DOColor(new Color(255 / 255f, 255 / 255f, 255 / 255f, 0 / 255f), 0.25f).OnComplete(() =>
            {
                ballPrefab.GetComponent<SphereCollider>().enabled = true;
                ballRigidbody.useGravity = true;

                ballRigidbody.velocity = new Vector3(0, -2, 0);
            });
        });
    }

    //等待播放语音
    [LuaCallCSharp(GenFlag.No)]
    public IEnumerator WaitPlayAudio()
    {
        // Delays the "correct" sound by half a second after the fall animation starts.
        yield return new WaitForSeconds(0.5f);

        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "correct");

    }

    //游戏结束，等待语音播放
    [LuaCallCSharp(GenFlag.No)]
    public IEnumerator WaitTimeToOver()
    {
        // Uses the same half-second delay and sound as WaitPlayAudio.
        yield return new WaitForSeconds(0.5f);

        Notification.getSingleton().Post(GameConstant.AUDIO_CLIP_PlAY_ONCE, "correct");
    }

    /// <summary>  
    /// 是否放入或者推出后台  
    /// </summary>  
    /// <param name="focus">如果为true代表游戏回到前台，否则代码游戏推到后台</param>  
    public void OnApplicationFocus(bool focus)
    {
        // Only logs the change of focus; nothing is paused or stopped here.
        if (focus == false)
        {
            //焦点为假，说明推入后台  
            Debug.Log("应用程序退到后台");
        }
        else
        {
            Debug.Log("应用程序回到前台");
        }
    }
}
