namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    /// <summary>
    /// 退货单
    /// </summary>
    public class SaleReturnPlan
    {
        /// <summary>
        /// 原订单编号
        /// </summary>
        public string orderCode { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string itemCode { get; set; }

        /// <summary>
        /// 退货数量
        /// </summary>
        public int quantity { get; set; }
    }
}
