// Stand-in for ASP.NET Identity's IdentityExtensions (Microsoft.AspNet.Identity): the three claim
// readers that TokenHelper calls, working on the identity's claims.
using System.Security.Claims;

namespace Microsoft.AspNet.Identity
{
    /// <summary>
    /// ClaimsIdentity 的读取扩展
    /// </summary>
    public static class IdentityExtensions
    {
        /// <summary>
        /// NameIdentifier 声明的值，没有时为 null
        /// </summary>
        public static string GetUserId(this ClaimsIdentity identity)
        {
            return identity.FindFirstValue(ClaimTypes.NameIdentifier);
        }

        /// <summary>
        /// Name 声明的值，没有时为 null
        /// </summary>
        public static string GetUserName(this ClaimsIdentity identity)
        {
            return identity.FindFirstValue(ClaimTypes.Name);
        }

        /// <summary>
        /// 第一个给定类型的声明的值，没有时为 null
        /// </summary>
        public static string FindFirstValue(this ClaimsIdentity identity, string claimType)
        {
            Claim claim = identity.FindFirst(claimType);
            return claim != null ? claim.Value : null;
        }
    }
}
