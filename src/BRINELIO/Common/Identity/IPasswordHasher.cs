namespace BRINELIO.Common.Identity
{
    /// <summary>
    /// 密码Hasher
    /// </summary>
    public interface IPasswordHasher
    {
        /// <summary>
        /// HashPassword
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        string HashPassword(string password);

        /// <summary>
        /// VerifyHashedPassword
        /// </summary>
        /// <param name="hashedPassword"></param>
        /// <param name="providedPassword"></param>
        /// <returns></returns>
        PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword);
    }

    /// <summary>
    /// 验证状态
    /// </summary>
    public enum PasswordVerificationResult
    {
        /// <summary>
        /// 验证失败
        /// </summary>
        [System.ComponentModel.Description("密码验证失败")]
        Failed = 0,

        /// <summary>
        /// 成功
        /// </summary>
        [System.ComponentModel.Description("成功")]
        Success = 1,

        /// <summary>
        /// 成功,但需更新密码
        /// </summary>
        [System.ComponentModel.Description("成功但应更新密码并重新经过哈希处理")]
        SuccessRehashNeeded = 2
    }
}
