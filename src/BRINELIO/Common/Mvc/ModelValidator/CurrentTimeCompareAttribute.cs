/*
 * Validates a date property against the current local time, truncated to the day or the minute on
 * both sides, using one of five comparison modes chosen in the constructor. The mode number is
 * kept in OtherProperty for IsValid, and its wording in CompareModeName for the error message.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRINELIO.Common.Mvc.ModelValidator
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CurrentTimeCompareAttribute : ValidationAttribute
    {
        private const string DefaultErrorMessage = "{0}必须{1}当前时间";

        /// <summary>
        /// 比较模式
        /// </summary>
        public int OtherProperty { get; private set; }
        /// <summary>
        /// The comparison word placed into the message's second slot.
        /// </summary>
        private string CompareModeName { get; set; }
        /// <summary>
        /// 验证到日期
        /// </summary>
        public bool IsDayVerify { get; set; }
        /// <summary>
        /// 当前时间比较构造
        /// </summary>
        /// <param name="compareMode">比较模式-1:小于;0:等于;1:大于;2:大于并等于;3:小于并等于</param>
        /// <param name="isVerisfyMode">验证到日期或分钟</param>
        public CurrentTimeCompareAttribute(int compareMode, bool isVerisfyMode)
            : base(DefaultErrorMessage)
        {

            OtherProperty = compareMode;

            IsDayVerify = isVerisfyMode;

            // Mode numbers outside -1 to 2 fall to the last case, so they are worded and checked
            // as less-than-or-equal.
            switch (compareMode)
            {
                case -1:
                    CompareModeName = "小于";
                    break;
                case 0:
                    CompareModeName = "等于";
                    break;
                case 1:
                    CompareModeName = "大于";
                    break;
                case 2:
                    CompareModeName = "大于并等于";
                    break;
                default:
                    CompareModeName = "小于并等于";
                    break;
                    
            }

        }

        public override string FormatErrorMessage(string name)
        {
            return string.Format(ErrorMessageString,
                name, CompareModeName);
        }

        public override bool IsValid(object value)
        {
           

            if (value != null)
            {
                // Truncation works by formatting and reparsing, so in day mode any two times on
                // the same day become that day's midnight and compare equal.
                var currentValue = IsDayVerify ? DateTime.Parse(Convert.ToDateTime(value).ToString("yyyy-MM-dd")) : DateTime.Parse(Convert.ToDateTime(value).ToString("yyyy-MM-dd HH:mm"));
                var nowTime = IsDayVerify ? DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd")) : DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                // Modes: -1 value before now, 0 equal, 1 after, 2 on or after, any other on or
                // before.
                return OtherProperty == -1
                    ? currentValue < nowTime
                    : OtherProperty == 0
                          ? nowTime == currentValue
                          : OtherProperty == 1
                            ? nowTime < currentValue
                            : (OtherProperty == 2 ? currentValue >= nowTime : nowTime >= currentValue);
            }
            // A null value passes this check.
            return true;
        }
    }
}
