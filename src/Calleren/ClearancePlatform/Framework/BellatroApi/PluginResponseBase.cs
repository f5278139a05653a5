namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    /// <summary>
    /// 仓储服务的应答。成员名与应答 JSON 的字段名一致（JavaScriptSerializer 按声明的名称读写）
    /// </summary>
    public class PluginResponseBase
    {
        /// <summary>
        /// 处理结果：success 或 failure
        /// </summary>
        public string flag { get; set; }

        /// <summary>
        /// 结果代码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 结果说明
        /// </summary>
        public string message { get; set; }
    }
}
