/*
 * Turns 2D trigger contacts into Notification messages, with the behaviour chosen by this object's
 * name. On Tensimeter, a ball collider still in contact when the touch ends posts id 2 with the
 * ball name. On a reading object, touching the same-named result posts id 3, and touching another
 * one posts tip 3. On image1, a collider named lali posts tip 2.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 碰撞
/// </summary>
public class OtherCollision : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance: any enter sets it and any exit clears it.
    /// </summary>
    public static bool isTrigger = false;

    public Image image;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        
        // Contacts are ignored while more than one finger is down.
        if (Input.touchCount > 1)
        {
            return;
        }

        isTrigger = true;
        
        if (gameObject.name == "image1")
        {
            switch (collision.name)
            {
                case "lali":
                    Destroy(collision.gameObject);
                    Notification.getSingleton().Post(5, 0);
                    image.gameObject.SetActive(true);
                    this.gameObject.SetActive(false);
                    Notification.getSingleton().Post(1, 2);
                    break;
                    
            }
            return;
        }
        switch (collision.name)
        {
            case "one":
            case "two":
            case "three":
            case "four":
            case "five":
            case "six":
                
                //判断下放的小球和数字是否一样
                if(gameObject.name != collision.name)
                {
                    Notification.getSingleton().Post(1, 3);//tip
                }
                else
                {
                    collision.gameObject.SetActive(false);
                    Notification.getSingleton().Post(5, 0);
                    Notification.getSingleton().Post(3,collision.name); //添加测量小球的图片
                }
                
                break;
        }
    }
    
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (Input.touchCount > 1)
        {
            return;
        }
        // Stay rather than enter lets the ball be taken only once the finger lifts; with no
        // touches at all, it proceeds on the first stay frame.
        if (gameObject.name == "Tensimeter")
        {
            if(Input.touchCount>0)
            {
                if (Input.GetTouch(0).phase != TouchPhase.Ended || Input.touchCount>1)
                {
                    return;
                }
            }
            switch (collision.name)
            {
                case "bal1":
                case "bal2":
                case "bal3":
                case "bal4":
                case "bal5":
                case "bal6":
                    Destroy(collision.gameObject);
                    // Removing this component stops repeat hits until ShowResultImage re-adds it.
                    Destroy(transform.GetComponent<OtherCollision>());
                    Notification.getSingleton().Post(5, 0);
                    Notification.getSingleton().Post(2, collision.name); //测量数字的变化和小球的显示
                    break;
            }
            return;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        isTrigger = false;
        
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
