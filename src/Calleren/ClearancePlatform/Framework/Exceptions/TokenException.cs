/*
 * Carries one of the token code strings below as its Message, so a catcher can compare Message
 * with these constants. It is not marked [Serializable], has no serialization constructor and does
 * not derive from CallerenException, so handlers for CallerenException let it pass.
 */
using System;

namespace Calleren.ClearancePlatform.Framework.Exceptions
{
    public class TokenException : System.Exception
    {
        /// <summary>
        /// 未提供token。
        /// </summary>
        public const string no_token = "token.no_token";

        /// <summary>
        /// token无效。
        /// </summary>
        public const string invalid = "token.invalid";

        /// <summary>
        /// token过期，需要刷新。
        /// </summary>
        public const string expire = "token.expire";

        /// <summary>
        /// token刷新已超时，需要重新登陆。
        /// </summary>
        public const string refresh_timeout = "token.refresh_timeout";

        public TokenException(string code) : base(code) { }

        public TokenException(string code, System.Exception innerException) : base(code, innerException) { }
    }
}
