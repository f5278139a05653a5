// Stand-in for the partner warehouse service (see Program.cs). It checks the signature of signed
// content, keeps orders, return plans and stock in memory, and answers each service from that state.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;

namespace ServiceStub
{
    public class WarehouseService
    {
        private readonly string _appSecret;
        private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();
        private readonly Dictionary<string, bool> _orders = new Dictionary<string, bool>();
        private readonly List<Dictionary<string, object>> _returnPlans = new List<Dictionary<string, object>>();
        private readonly Dictionary<string, int> _stock = new Dictionary<string, int>();

        public WarehouseService(string appSecret)
        {
            _appSecret = appSecret;
        }

        /// <summary>
        /// Answers one posted form (appkey, service, format, encrypt, secret, content) with
        /// {"flag":"success"|"failure","code":…,"message":…}.
        /// </summary>
        public string Handle(IDictionary<string, string> form)
        {
            string content = Field(form, "content");
            Dictionary<string, object> data;
            try
            {
                if (Field(form, "encrypt") == "1")
                {
                    if (Field(form, "secret") != Sign(content))
                        return Reply("failure", "SIGN_ERROR", "签名错误", null);
                    content = Encoding.UTF8.GetString(Convert.FromBase64String(content));
                }
                data = _serializer.Deserialize<Dictionary<string, object>>(content);
            }
            catch (Exception)
            {
                return Reply("failure", "INVALID_CONTENT", "内容无法解析", null);
            }

            lock (this)
            {
                string orderCode = Convert.ToString(Value(data, "orderCode"));
                switch (Field(form, "service"))
                {
                    case "subAddSaleOrder":
                        if (string.IsNullOrEmpty(orderCode) || _orders.ContainsKey(orderCode))
                            return Reply("failure", "ORDER_EXISTS", "订单已存在：" + orderCode, null);
                        _orders.Add(orderCode, false);
                        return Reply("success", "0", "订单已接收：" + orderCode, null);
                    case "cancelOrderService":
                        if (!_orders.ContainsKey(orderCode) || _orders[orderCode])
                            return Reply("failure", "ORDER_NOT_FOUND", "订单不存在：" + orderCode, null);
                        _orders[orderCode] = true;
                        return Reply("success", "0", "订单已取消：" + orderCode, null);
                    case "subSaleReturnPlan":
                        if (!_orders.ContainsKey(orderCode))
                            return Reply("failure", "ORDER_NOT_FOUND", "订单不存在：" + orderCode, null);
                        _returnPlans.Add(data);
                        return Reply("success", "0", "退货单已接收：" + orderCode, null);
                    case "subStockHead":
                        string itemCode = Convert.ToString(Value(data, "itemCode"));
                        int current;
                        _stock.TryGetValue(itemCode, out current);
                        int level = current + Convert.ToInt32(Value(data, "quantity"));
                        var stock = new Dictionary<string, object> { { "itemCode", itemCode }, { "quantity", level < 0 ? current : level } };
                        if (level < 0)
                            return Reply("failure", "STOCK_NOT_ENOUGH", "库存不足：" + itemCode, stock);
                        _stock[itemCode] = level;
                        return Reply("success", "0", "库存已调整：" + itemCode, stock);
                    default:
                        return Reply("failure", "UNKNOWN_SERVICE", "未知服务", null);
                }
            }
        }

        /// <summary>
        /// The signature of signed content: upper-case hex MD5 of the UTF-8 bytes of content + app secret.
        /// </summary>
        private string Sign(string content)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(content + _appSecret))) sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        private string Reply(string flag, string code, string message, Dictionary<string, object> extra)
        {
            var reply = new Dictionary<string, object> { { "flag", flag }, { "code", code }, { "message", message } };
            if (extra != null)
                foreach (var pair in extra) reply[pair.Key] = pair.Value;
            return _serializer.Serialize(reply);
        }

        private static string Field(IDictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : null;
        }

        private static object Value(Dictionary<string, object> data, string name)
        {
            object value;
            return data != null && data.TryGetValue(name, out value) ? value : null;
        }
    }
}
