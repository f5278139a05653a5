/*
 * Reports whether a string sequence exists and holds at least one entry that is not null, empty or
 * whitespace; a null sequence gives false.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRINELIO.Common.CollectionsExtensions
{
    public static class CollectionsExtensions
    {
        /// <summary>
        /// 是否存在有效值
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool HasValues(this IEnumerable<string> input)
        {
            if (input != null && input.Any(n => !string.IsNullOrWhiteSpace(n)))
            {
                return true;
            }

            return false;
        }
    }
}
