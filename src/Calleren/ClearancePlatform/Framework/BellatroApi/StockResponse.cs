namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    /// <summary>
    /// 库存调整的应答：调整后的库存
    /// </summary>
    public class StockResponse : PluginResponseBase
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string itemCode { get; set; }

        /// <summary>
        /// 调整后的库存数量
        /// </summary>
        public int quantity { get; set; }
    }
}
