namespace BRINELIO.Common.Pay.Allinpay
{
    /// <summary>
    /// 网关回调参数的基类
    /// </summary>
    public class Result
    {
    }
}
