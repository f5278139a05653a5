using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BRINELIO.Common
{
    /// <summary>
    /// 具有签名验证请求Model
    /// </summary>
    public abstract class SignRequest
    {
        /// <summary>
        /// 签名
        /// </summary>
        [JsonSignIgnore]
        [DisplayName("签名")]
        [Required(ErrorMessage = "{0}不能为空！")]
        public virtual string Sign { get; set; }

        /// <summary>
        /// 对接商AppKey
        /// </summary>
        [DisplayName("对接商AppKey")]
        [Required(ErrorMessage = "{0}不能为空！")]
        public virtual string AppKey { get; set; }

        /// <summary>
        /// 对接商AppSerect，加密密钥
        /// </summary>
        [JsonIgnore]
        public virtual string AppSerect { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        [DisplayName("时间戳")]
        [Required(ErrorMessage = "{0}不能为空！")]
        public virtual DateTime TimeStamp { get; set; }
    }
}
