using UnityEngine;

/// <summary>
/// 窗体类型：Normal 为整页，打开时隐藏下面的窗体；PopUp 为弹窗，打开时冻结下面的窗体；
/// Window 为提示窗，显示在上面而不改变下面的窗体。前两种关闭时重新显示下面的窗体。
/// </summary>
public enum UIFormType
{
    Normal,
    PopUp,
    Window
}

/// <summary>
/// Base of every form that UIManager opens. The form's kind is set in its layout.
/// </summary>
public class BaseUIForm : MonoBehaviour
{
    public UIFormType FormType = UIFormType.Normal;

    protected CanvasGroup _CanvasGroup;

    /// <summary>
    /// 显示
    /// </summary>
    public virtual void Display()
    {
        gameObject.SetActive(true);
        SetInteractable(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public virtual void Hiding()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 重新显示
    /// </summary>
    public virtual void Redisplay()
    {
        gameObject.SetActive(true);
        SetInteractable(true);
    }

    /// <summary>
    /// 冻结：仍然可见，但不接收点击
    /// </summary>
    public virtual void Freeze()
    {
        gameObject.SetActive(true);
        SetInteractable(false);
    }

    protected void CheckCanvasGroup()
    {
        if (_CanvasGroup == null)
        {
            _CanvasGroup = GetComponent<CanvasGroup>();
            if (_CanvasGroup == null)
            {
                _CanvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }
    }

    private void SetInteractable(bool value)
    {
        CheckCanvasGroup();
        _CanvasGroup.interactable = value;
        _CanvasGroup.blocksRaycasts = value;
    }
}
