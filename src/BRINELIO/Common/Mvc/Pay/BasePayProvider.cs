/*
 * Base for payment providers that send a buyer on to an external payment page. A subclass supplies
 * the form markup through PayForm. GetHtml wraps that markup in a minimal UTF-8 HTML document, and
 * BindInputs renders dictionary entries as input elements for such forms. PayInfo carries the
 * order number, amount, description and return/notify addresses that a provider draws on.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace BRINELIO.Common.Mvc.Pay
{
    public abstract class BasePayProvider
    {
        /// <summary>
        /// 获取自动跳转到第三方支付页面的Form表单
        /// </summary>
        protected abstract string PayForm(PayInfo payInfo);

        /// <summary>
        /// 获取此次支付的Html文档，其中包含自动提交的Form表单
        /// </summary>
        public virtual string GetHtml(PayInfo payInfo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html><html>");
            sb.Append("<head><meta charset=\"utf-8\" /></head>");
            // PayForm output is inserted as the body without encoding, so it must be complete
            // markup. Any auto-submit script has to come from it.
            sb.AppendFormat("<body>{0}</body>", this.PayForm(payInfo));
            sb.Append("</html>");
            return sb.ToString();
        }

        /// <summary>
        /// 生成表单元素
        /// </summary>
        protected string BindInputs(IDictionary<string, string> InputParams, string type = "hidden")
        {
            StringBuilder builder = new StringBuilder();
            TagBuilder input = null;
            foreach (var item in InputParams)
            {
                // TagBuilder attribute-encodes the key and the value, so quotes or angle brackets
                // inside a parameter value are escaped in the output.
                input = new TagBuilder("input");
                input.MergeAttribute("type", type, true);
                input.MergeAttribute("name", item.Key, true);
                input.MergeAttribute("value", item.Value, true);

                // Each entry renders as a self-closing input element. Entries come out in the
                // dictionary's enumeration order.
                builder.Append(input.ToString(TagRenderMode.SelfClosing));
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// 支付信息实体
    /// </summary>
    public class PayInfo
    {
        /// <summary>
        /// 订单编号
        /// </summary>
        public string OrderNo { set; get; }

        /// <summary>
        /// 商品名
        /// </summary>
        public string GoodName { set; get; }

        /// <summary>
        /// 总价
        /// </summary>
        public decimal TotalFee { set; get; }

        /// <summary>
        /// 交易描述
        /// </summary>
        public string Body { set; get; }

        /// <summary>
        /// 订单详情
        /// </summary>
        public string OrderUrl { set; get; }

        /// <summary>
        /// 同步返回地址
        /// </summary>
        public string ReturnUrl { set; get; }

        /// <summary>
        /// 异步返回地址
        /// </summary>
        public string NotifyUrl { set; get; }       
    }
}
