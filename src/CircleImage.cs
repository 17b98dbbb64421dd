using UnityEngine.UI;

/// <summary>
/// 圆形图片（头像）：裁成圆形显示的 Image
/// </summary>
public class CircleImage : Image
{
}
