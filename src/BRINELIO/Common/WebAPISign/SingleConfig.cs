/*
 * Holds an application key and secret as two settable strings.
 */
namespace BRINELIO.Common.WebAPISign
{
    /// <summary>
    /// 签名配置
    /// </summary>
    public class SingleConfig
    {
        public string AppKey { get; set; }

        public string AppSerect { get; set; }

    }
}
