/*
 * Reads the current user's details from the claims on an ApiController's principal. The id and
 * name prefer the NameIdentifier claim when its issuer is LOCAL AUTHORITY, then fall back to the
 * ASP.NET Identity GetUserId/GetUserName extensions. The remaining getters read custom urn:Subvert
 * claims by type. Each one returns 0 or an empty string when the identity is not a ClaimsIdentity.
 */
using System;
using System.Web;
using System.Net.Http;
using System.Web.Http;
using System.Security.Claims;
using Microsoft.AspNet.Identity;
namespace BRINELIO.Common.Mvc.Providers
{
    public static class TokenHelper
    {
        public static int GetUserId(this ApiController controller)
        {
            int userId = 0;
            ClaimsIdentity claimsIdentity = controller.User.Identity as ClaimsIdentity;
            if (claimsIdentity != null)
            {
                var claim = claimsIdentity.FindFirst(ClaimTypes.NameIdentifier);
                // LOCAL AUTHORITY is the default issuer given to claims created without an
                // explicit one. A value that is not an integer makes Convert.ToInt32 throw.
                if (claim != null && !string.IsNullOrWhiteSpace(claim.Issuer) && !string.IsNullOrWhiteSpace(claim.Value) && claim.Issuer == "LOCAL AUTHORITY")
                {
                    userId = Convert.ToInt32(claim.Value);
                }
                // This is also reached when the claim held 0. Convert.ToInt32 turns a null id into
                // 0, while a non-numeric one throws FormatException.
                if (userId == 0)
                    userId = Convert.ToInt32(claimsIdentity.GetUserId());
            }
            return userId;
        }

        public static string GetUserName(this ApiController controller)
        {
            string userName = string.Empty;
            ClaimsIdentity claimsIdentity = controller.User.Identity as ClaimsIdentity;
            if (claimsIdentity != null)
            {
                var claim = claimsIdentity.FindFirst(ClaimTypes.NameIdentifier);
                if (claim != null && !string.IsNullOrWhiteSpace(claim.Issuer) && !string.IsNullOrWhiteSpace(claim.Value) && claim.Issuer == "LOCAL AUTHORITY")
                {
                    // The name is read from the Name claim only after the NameIdentifier check
                    // passes. The identifier's value itself is not used here.
                    userName = claimsIdentity.FindFirstValue(ClaimTypes.Name);
                }
                // Falls back when the issuer check failed or when no Name claim was present.
                if (string.IsNullOrWhiteSpace(userName))
                    userName = claimsIdentity.GetUserName();
            }
            return userName;
        }
        /// <summary>
        /// 调用这个接口时，第三方系统传递的token里必须有StudentName参数，一般情况下，请使用GetUserName方法！
        /// </summary>
        public static string GetStudentName(this ApiController controller)
        {
            string studentName = string.Empty;
            ClaimsIdentity claimsIdentity = controller.User.Identity as ClaimsIdentity;
            if (claimsIdentity != null)
                studentName = claimsIdentity.FindFirstValue("urn:Subvert:StudentName");
            return studentName;
        }

        /// <summary>
        /// 给用户详情接口返回的完整路径的头像
        /// </summary>
        public static string GetUserHeadImage(this ApiController controller)
        {
            string image = string.Empty;
            ClaimsIdentity claimsIdentity = controller.User.Identity as ClaimsIdentity;
            if (claimsIdentity != null)
                image = claimsIdentity.FindFirstValue("urn:Subvert:PhotoStr");
            return image;
        }

        public static int GetUserSource(this ApiController controller)
        {
            int source = 0;
            ClaimsIdentity claimsIdentity = controller.User.Identity as ClaimsIdentity;
            if (claimsIdentity != null)
                source = int.Parse(claimsIdentity.FindFirstValue("urn:Subvert:UserSouce"));
            return source;
        }

        public static int GetUserIdentity(this ApiController controller)
        {
            int identity = 0;
            ClaimsIdentity claimsIdentity = controller.User.Identity as ClaimsIdentity;
            if (claimsIdentity != null)
                identity = int.Parse(claimsIdentity.FindFirstValue("urn:Subvert:UserIdentity"));
            return identity;
        }
        /// <summary>
        /// Claim type name for a user-type claim. No method in this class reads it.
        /// </summary>
        public const string UserTypeClaimKey = "urn:Subvert:ClaimUserType";
    }
}
