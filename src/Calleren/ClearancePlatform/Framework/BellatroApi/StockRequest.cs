namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    /// <summary>
    /// 库存调整：对一个商品的库存增加（负数为减少）quantity
    /// </summary>
    public class StockRequest
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string itemCode { get; set; }

        /// <summary>
        /// 调整数量，负数为减少
        /// </summary>
        public int quantity { get; set; }
    }
}
