namespace Calleren.ClearancePlatform.Framework.Paging
{
    /// <summary>
    /// ICrudService.Query 返回的分页结果，由 ICrudService 的实现者填充
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    public class LightPagedList<T>
    {
    }
}
