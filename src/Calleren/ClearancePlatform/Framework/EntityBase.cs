namespace Calleren.ClearancePlatform.Framework
{
    /// <summary>
    /// 实体基类，ICrudService 的实体类型都派生于它
    /// </summary>
    public class EntityBase
    {
    }
}
