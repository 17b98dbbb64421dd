/*
 * Lets the user pan and pinch-zoom an imported photo behind a square frame, then crops the framed
 * part and uploads it as the user's icon. Display subscribes InputPhoto to the import notification
 * and Hiding removes it, so a photo only arrives while the panel is shown. InputPhoto sets the
 * texture, the base size and the minimum zoom. Update changes curScaleValue on two-finger pinches
 * while the scroll view handles one-finger panning. Submit converts the frame from displayed units
 * back to texture pixels with curScaleValue, copies those pixels, uploads them and closes the
 * panel when the reply comes.
 */
using UnityEngine;
using UnityEngine.UI;
using Tool;
using ApplicationManager;
using Core;
using Logic;
public class PhotoResizePanel : BaseUIForm
{
    public RawImage Photo;
    public RectTransform ResizeRect;
    /// <summary>
    /// Unscaled photo size, the texture's width and height; every zoom step sets the displayed size
    /// to this times curScaleValue.
    /// </summary>
    public Vector2 SizeDelta;
    public ScrollRect scrollRect;
    public Button SubmitBtn;
    public Button CancelBtn;
    /// <summary>
    /// Touch positions from the last frame with a moving touch, compared with the current ones to
    /// decide the pinch direction; both start at zero, so the very first comparison sees an old
    /// distance of zero and counts as enlarging.
    /// </summary>
    private Vector2 oldPosition1 = Vector2.zero;
    private Vector2 oldPosition2 = Vector2.zero;
    /// <summary>
    /// Zoom change per moving frame, whatever the finger speed: 50 frames of spreading take the
    /// scale from 1 to 2.
    /// </summary>
    private float scaleSpeed = 0.02f;
    private float curScaleValue = 1f;
    /// <summary>
    /// Smallest zoom at which the photo's shorter side still covers the frame, set by InputPhoto.
    /// </summary>
    private float minScaleSize;
    private int resizeValue;
    /// <summary>
    /// The check runs before the step is added, so the scale can end up one step above this.
    /// </summary>
    private float MaxScaleSize = 5f;

    public override void Display()
    {
        // The sender must show the panel before posting, or no handler is registered.
        Notification.getSingleton().AddObserver(GameConstant.USER_INPORT_PHOTO_TO_RESIZE_PANEL,InputPhoto);
        base.Display();
    }

    public override void Hiding()
    {
        base.Hiding();
        Notification.getSingleton().RemoveObserver(GameConstant.USER_INPORT_PHOTO_TO_RESIZE_PANEL,InputPhoto);

    }
    public void InputPhoto(object o)
    {
        // The posted object must be a Texture2D, or the cast throws.
        var tex = (Texture2D)o;
        if(SubmitBtn)
        {
            // Clearing first keeps one listener per button when several photos are imported.
            SubmitBtn.onClick.RemoveAllListeners();
            SubmitBtn.onClick.AddListener(Submit);
        }
        if (CancelBtn)
        {
            CancelBtn.onClick.RemoveAllListeners();
            CancelBtn.onClick.AddListener(Cancel);
        }
        Photo.texture = tex;
        SizeDelta = Photo.rectTransform.sizeDelta = new Vector2(tex.width, tex.height);
        float width = tex.width;
        float height = tex.height;
        // Side of the square frame in UI units, truncated to int; only the frame's width is read.
        resizeValue = (int)ResizeRect.rect.width;
        // Example: frame 600, photo 400x300 gives 600 / 300 = 2.
        minScaleSize=resizeValue / Mathf.Min(width,height);
        // Each photo starts unzoomed.
        curScaleValue = 1f;
        Debug.Log("curScaleValue"+curScaleValue);
        // Only small photos are enlarged up front: with 2 the 400x300 photo shows at 800x600. A
        // 1200x900 photo with a 600 frame gives 0.67, so it shows at native size and can be
        // pinched down to 0.67.
        if(minScaleSize>1)
        {
            Photo.rectTransform.sizeDelta=SizeDelta*minScaleSize;
            curScaleValue=minScaleSize;
        }
        gameObject.SetActive(true);
    }

    void Update()

    {
        // With two or more touches the scroll view is turned off so fingers zoom rather than pan;
        // with fewer it is turned back on.
        if (Input.touchCount > 1)
        {
            scrollRect.enabled = false;
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                var newPosition1 = Input.GetTouch(0).position;
                var newPosition2 = Input.GetTouch(1).position;

                // Equal distances count as shrinking.
                if (isEnlarge(oldPosition1, oldPosition2, newPosition1, newPosition2))
                {
                    if(MaxScaleSize>curScaleValue)
                    {
                        curScaleValue += scaleSpeed;
                        Photo.rectTransform.sizeDelta = SizeDelta * curScaleValue;
                        Debug.Log("big="+Photo.rectTransform.sizeDelta);
                    }

                }
                else
                {
                    if(minScaleSize < curScaleValue)
                    {
                        curScaleValue -= scaleSpeed;
                        Photo.rectTransform.sizeDelta = SizeDelta * curScaleValue;
                        Debug.Log("small="+Photo.rectTransform.sizeDelta);
                    }
                    else
                    {
                        // At or below the floor the scale snaps to exactly minScaleSize, undoing a
                        // step that went under it.
                        curScaleValue=minScaleSize;
                        Photo.rectTransform.sizeDelta=minScaleSize*SizeDelta;
                    }

                }
                // Positions are saved only on frames where a touch moved.
                oldPosition1 = newPosition1;
                oldPosition2 = newPosition2;
            }
        }
        else
        {
            scrollRect.enabled = true;
        }
    }

    bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //使用两点之间的距离公式计算上一个触发事件和当前触发事件两点的距离

        var oldDistance = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));

        var newDistance = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        if (oldDistance < newDistance)
        {

            //放大手势

            return true;

        }

        else
        {

            //缩小手势

            return false;

        }

    }
    void Submit()
    {
        Debug.Log("resizeValue"+resizeValue);
        // Crop side in texture pixels: frame 600 at scale 2 gives 300, at any zoom.
        var newResizeValue=(int)(resizeValue/curScaleValue);
        Debug.Log("curScaleValue"+curScaleValue);
        Debug.Log("newResizeValue:"+newResizeValue);
        Debug.Log("minScaleSize;"+minScaleSize);
        // Frame's lower-left corner measured from the photo's lower-left, in displayed units,
        // treating both as centred together when anchoredPosition is zero: photo 800x600, frame
        // 600, anchoredPosition (50,0) gives (50,0), and at scale 2 texture pixel (25,0).
        var pos=new Vector2((Photo.rectTransform.sizeDelta.x-resizeValue)/2-Photo.rectTransform.anchoredPosition.x,(Photo.rectTransform.sizeDelta.y-resizeValue)/2-Photo.rectTransform.anchoredPosition.y);
        Debug.Log("pos == "+pos);
        var newPos=pos/curScaleValue;
        Debug.Log("newPos"+newPos);
        var tex2D = (Texture2D)Photo.texture;
        var pixels = tex2D.GetPixels((int)newPos.x, (int)newPos.y, newResizeValue, newResizeValue);
        Debug.Log($"{(int)newPos.x},{(int) newPos.y},{newResizeValue},{newResizeValue}");
        var result = new Texture2D(newResizeValue, newResizeValue, TextureFormat.RGBA32, false);
        result.SetPixels(0, 0, newResizeValue, newResizeValue, pixels);
        result.Apply();
        MessageManager.getSingleton().ShowMessageWindow("正在上传图片");
        // The panel is hidden before the request; the message window stays up until the reply.
        gameObject.SetActive(false);
        HttpWrapper.getSingleton().UpdateUserIcon(result,msg => 
        {
            if(msg.code=="200")
            {
                Debug.Log("UpdatedUserIcon"+msg.result.ToJson());
                // The cropped texture is posted so the profile page can show it at once.
                LoginUserManager.getSingleton().User.SetImgUrl(msg.result["avatar"].ToString());
                Notification.getSingleton().Post(GameConstant.USER_HEADIMG_CHANGED,result);

                MessageManager.getSingleton().CloseMessageWindow();
            }
            else
            {
                Debug.Log("UpdateUserIcon error: " + msg);
                MessageManager.getSingleton().CloseMessageWindow();
                MessageManager.getSingleton().ShowMessageWindow("上传失败,请稍后再试",3);
            }
            // Runs for success and failure alike.
            UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.PhotoResizePanel);
        });
    }

    void Cancel()
    {
        UIManager.GetInstance().CloseOrReturnUIForms(UIConstant.PhotoResizePanel);
    }
}
