/*
 * Holds the mobile Alipay account settings in static fields that the rest of the program reads
 * through static properties. The static constructor fills every field once, before the first
 * property is touched. Partner, keys and seller id can be replaced afterwards through their
 * setters, and because the fields are static the change is seen process-wide. Charset and
 * signature type have only getters, so they stay utf-8 and RSA.
 */
namespace BRINELIO.Common.Pay.Alipay_Mobile
{
    /// <summary>
    /// 类名：Config
    /// 功能：基础配置类
    /// 详细：设置帐户有关信息及返回路径
    /// 版本：3.3
    /// 日期：2012-07-05
    /// 说明：
    /// 以下代码只是为了方便商户测试而提供的样例代码，商户可以根据自己网站的需要，按照技术文档编写,并非一定要使用该代码。
    /// 该代码仅供学习和研究支付宝接口使用，只是提供一个参考。
    /// </summary>
    public class Config
    {
        #region 字段
        /// <summary>
        /// These empty initializers are overwritten by the static constructor before any property
        /// can return them.
        /// </summary>
        private static string partner = "";
        private static string private_key = "";
        private static string public_key = "";
        private static string input_charset = "";
        private static string sign_type = "";

        private static string seller_id = "";
        #endregion


        /// <summary>
        /// This runs before the first property access, so a setter call triggers it first. A value
        /// set through a setter is therefore never overwritten by these defaults.
        /// </summary>
        static Config()
        {
            //↓↓↓↓↓↓↓↓↓↓请在这里配置您的基本信息↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓↓

            // 合作身份者ID，以2088开头由16位纯数字组成的字符串
            partner = "YOUR_PARTNER_ID";

            // 商户的私钥(assets目录下的rsa_private_key.pem文件打开之后的内容)
            private_key = "YOUR_PRIVATE_KEY";
            // 支付宝的公钥(assets目录下的alipay_public_key.pem文件打开之后的内容)
            public_key = "YOUR_PUBLIC_KEY";

            // 编码 utf-8
            input_charset = "utf-8";

            // 签名类型
            sign_type = "RSA";
            //↑↑↑↑↑↑↑↑↑↑请在这里配置您的基本信息 ↑↑↑↑↑↑↑↑↑↑↑↑↑↑↑↑↑↑
            seller_id = "seller@shop.example";

        }

        #region 属性

        /// <summary>
        /// 获取合作者身份ID
        /// </summary>
        public static string Partner
        {
            get { return partner; }
            set { partner = value; }
        }

        /// <summary>
        /// 获取商户的私钥
        /// </summary>
        public static string Private_key
        {
            get { return private_key; }
            set { private_key = value; }
        }
        /// <summary>
        /// 获取支付宝的公钥
        /// </summary>
        public static string Public_key
        {
            get { return public_key; }
            set { public_key = value; }
        }

        /// <summary>
        /// 获取商户编码
        /// </summary>
        public static string Input_charset
        {
            get { return input_charset; }
        }
        /// <summary>
        /// 签名类型
        /// </summary>
        public static string Sign_type
        {
            get { return sign_type; }
        }
        /// <summary>
        /// 卖家支付宝帐号
        /// </summary>
        public static string Seller_id
        {
            get { return seller_id; }
            set { seller_id = value; }
        }

        #endregion
    }

}
