/*
 * Grades a password as Invalid, Weak, Normal or Strong. It counts digits, ASCII letters and all
 * other characters, then checks how many of these three classes occur and how long the password
 * is.
 */
namespace BRINELIO.Common
{
    public class PWDStrengthCheck
    {
        /// <summary>
        /// 验证当前密码的强度
        /// </summary>
        /// <param name="password">登录密码</param>
        /// <returns>返回当前密码的强度</returns>
        public static Strength PasswordStrength(string password)
        {
            //判断密码中是否存在数字大小写字母
            if (password == "") return Strength.Invalid;
            int num = 0;       //数字的长度      
            int letter = 0;    //字母的长度     
            int other = 0;     //其他字符的长度
            // Letters outside A–Z and a–z, such as accented letters, count as other characters.
            foreach (char c in password)
            {
                //判断是否为字母大小写和数字
                if (c >= '0' && c <= '9')
                    num += 1;
                else if (c >= 'a' && c <= 'z')
                    letter += 1;
                else if (c >= 'A' && c <= 'Z')
                    letter += 1;
                else
                    other += 1;
            }

            #region 验证密码安全级别

            // A single class, or any password of six characters or fewer, is Weak; two classes
            // give Normal and all three give Strong. So "abc123" is Weak, "abc1234" Normal and
            // "abc123!" Strong.
            if (letter == 0 && other == 0)
                return Strength.Weak;
            else if (num == 0 && letter == 0)
                return Strength.Weak;
            else if (num == 0 && other == 0)
                return Strength.Weak;
            //密码长度不大于6时 无论密码是怎样组成的都为低强度的密码           
            else if (password.Length <= 6)
                return Strength.Weak;
            else if (letter == 0)
                return Strength.Normal;
            else if (other == 0)
                return Strength.Normal;
            else if (num == 0)
                return Strength.Normal;
            else if (password.Length <= 6)
                return Strength.Invalid;
            else
                return Strength.Strong;
            #endregion
        }
    }
}
