/// <summary>
/// 课程环节窗体的基类（资源包里的环节窗体继承它）
/// </summary>
public class CourseModuleBase : BaseUIForm
{
}
