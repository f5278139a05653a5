namespace Calleren.ClearancePlatform.Framework.BellatroApi
{
    /// <summary>
    /// 取消订单的内容
    /// </summary>
    public class CancelOrderInfo
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string orderCode { get; set; }
    }
}
