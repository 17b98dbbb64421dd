/// <summary>
/// 拖拽图片的消息号，与 OtherCollision、Experimentwork 使用的数字消息相同：
/// 5 复位被拖拽的图片，1 为提示（ChangeTips）
/// </summary>
public enum NotificationID
{
    ResetImagePos = 1,
    SendImagePos = 5
}
