using System;

namespace BRINELIO.Common
{
    /// <summary>
    /// 签名序列化时忽略此成员（见 SignContractResolver）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonSignIgnoreAttribute : Attribute
    {
    }
}
