using System.Configuration;

namespace BRINELIO.Common.Pay.Allinpay
{
    /// <summary>
    /// 盟讯通网关请求参数实体
    /// </summary>
    public class PayGateWayRequestParam
    {
        /// <summary>
        /// Uses the given configuration as is and reads no appSettings.
        /// </summary>
        public PayGateWayRequestParam(PayGateWayConfig config)
        {
            this.Config = config;
        }


        /// <summary>
        /// Reads the configuration from appSettings on every construction. A missing key yields
        /// null, and GetSignMsg then leaves that field out of the signed text.
        /// </summary>
        public PayGateWayRequestParam()
        {
            PayGateWayConfig config = new PayGateWayConfig();
            config.inputCharset = ConfigurationManager.AppSettings["Allin_PayGateWay_InputCharset"];
          
            // This is the signing secret. It goes into the signed text but is never posted.
            config.key = ConfigurationManager.AppSettings["Allin_PayGateWay_Key"];
            config.language = ConfigurationManager.AppSettings["Allin_PayGateWay_Language"];
            config.merchantId = ConfigurationManager.AppSettings["Allin_PayGateWay_MerchantId"];
            config.pickupUrl = ConfigurationManager.AppSettings["Allin_PayGateWay_PickupUrl"];
            config.receiveUrl = ConfigurationManager.AppSettings["Allin_PayGateWay_ReceiveUrl"];
            // Not part of the signed text; it is used only as the form action.
            config.serverURL = ConfigurationManager.AppSettings["Allin_PayGateWay_ServerURL"];
            config.signType = ConfigurationManager.AppSettings["Allin_PayGateWay_SignType"];
            config.version = ConfigurationManager.AppSettings["Allin_PayGateWay_Version"];

            // Order fields stay null until the caller sets them; orderAmount and the others are
            // signed and sent exactly as given, without formatting.
            this.Config = config;
        }

        /// <summary>
        /// 支付网关配置实体
        /// </summary>
        public PayGateWayConfig Config { get; private set; }

        /// <summary>
        /// 商户订单号
        /// (必须，必填)
        /// </summary>
        public string orderNo { get; set; }

        /// <summary>
        /// 商户订单金额（元）
        /// (必须，必填)
        /// </summary>
        public string orderAmount { get; set; }

        /// <summary>
        /// 订单金额币种类型
        /// (可选)
        /// </summary>
        public string orderCurrency { get; set; }

        /// <summary>
        /// 商户订单提交时间
        /// (必须，必填)
        /// </summary>
        public string orderDatetime { get; set; }

        /// <summary>
        /// 支付方式
        /// (必须，必填)
        /// 0-进入收银前台交易界面
        /// 1-银行卡直联交易,用户选择银行卡之后,直接到银行的支付界面
        /// 3-微信直接支付
        /// 7-支付宝直接支付
        //  11-QQ钱包
        //  12-京东支付
        //  13-百度钱包
        //  14-快捷支付（需要签约此交易才能使用以下属性，目前未开通）
        /// </summary>
        public string payType { get; set; }

        /// <summary>
        /// 付款人姓名
        /// (可选)
        /// </summary>
        public string payerName { get; set; }

        /// <summary>
        /// 付款人email
        /// (可选)
        /// </summary>
        public string payerEmail { get; set; }

        /// <summary>
        /// 付款人手机号
        /// (可选)
        /// </summary>
        public string payerTelephone { get; set; }

        /// <summary>
        /// 付款人身份证号
        /// (可选)
        /// </summary>
        public string payerIDCard { get; set; }

        /// <summary>
        /// 付款人的支付宝账号
        /// (可选,仅支付宝)
        /// </summary>
        public string pid { get; set; }

        /// <summary>
        /// 订单失效时间
        /// (可选)
        /// </summary>
        public string orderExpireDatetime { get; set; }

        /// <summary>
        /// 商品名称
        /// (可选)
        /// </summary>
        public string productName { get; set; }

        /// <summary>
        /// 商品单价（元）
        /// (可选)
        /// </summary>
        public string productPrice { get; set; }

        /// <summary>
        /// 商品数量
        /// (可选)
        /// </summary>
        public string productNum { get; set; }

        /// <summary>
        /// 商品编号
        /// (可选)
        /// </summary>
        public string productId { get; set; }

        /// <summary>
        /// 商品描述
        /// (可选)
        /// </summary>
        public string productDesc { get; set; }

        /// <summary>
        /// 扩展1
        /// (可选)
        /// </summary>
        public string ext1 { get; set; }

        /// <summary>
        /// 扩展2
        /// (可选)
        /// </summary>
        public string ext2 { get; set; }

        /// <summary>
        /// 商户通知支付结果的地址
        /// (可选)
        /// </summary>
        public string extTL { get; set; }

        /// <summary>
        /// 发卡方机构代码
        /// (可选,网银支付必填）
        /// </summary>
        public string issuerId { get; set; }

        /// <summary>
        /// 付款人支付卡号
        /// (可选,快捷支付必填)
        /// </summary>
        public string pan { get; set; }

        /// <summary>
        /// 收货人类型
        /// (可选)
        /// 1--境内消费（含港澳台）
        /// 2--境外消费（境外收货地址）
        /// </summary>
        public string tradeNature { get; set; }

        /// <summary>
        /// 海关扩展（8个属性）
        /// (可选)
        /// </summary>
        public string customsExt { get; set; }
       

    }
}
