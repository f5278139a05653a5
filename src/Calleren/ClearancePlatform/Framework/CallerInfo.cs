/*
 * Holds who made a call: the calling system's name, the user's id and name, and the caller's IP
 * address.
 */
namespace Calleren.ClearancePlatform.Framework
{
    public class CallerInfo
    {
        /// <summary>
        /// 系统名称
        /// </summary>
        public string SystemName { get; set; }

        public int UserId { get; set; }
        public string UserName { get; set; }
        public string IP { get; set; }
    }
}
