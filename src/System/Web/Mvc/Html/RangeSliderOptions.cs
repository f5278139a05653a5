/*
 * Holds settings for a range slider: its type, bounds, step, optional list of values and unit. The
 * shorter constructors all chain to the six-argument one. Where an argument is not given they
 * supply type "double", step 1, no value list and an empty unit, and that constructor starts the
 * selected range at the full span from Min to Max.
 */
namespace System.Web.Mvc.Html
{
    /// <summary>
    /// 拖动滑块配置
    /// </summary>
    public class RangeSliderOptions
    {
        /// <summary>
        /// With no arguments, the slider covers 0 to 100 in steps of 1.
        /// </summary>
        public RangeSliderOptions() : this("double", 0, 100, 1, null, string.Empty)
        {
        }

        public RangeSliderOptions(object min, object max, string unit) : this("double", min, max, 1, null, unit)
        {
        }

        public RangeSliderOptions(object min, object max, object step, string unit) : this("double", min, max, step, null, unit)
        {
        }

        public RangeSliderOptions(object min, object max) : this("double", min, max, 1, null, string.Empty)
        {
        }

        public RangeSliderOptions(string type, object min, object max, object step, object[] vaules, string unit)
        {
            Type = type;
            Min = min;
            Max = max;
            // The default selection starts at Min and ends at Max. These are set only here, so
            // changing Min or Max later leaves Form and To where they were.
            Form = Min;
            To = Max;
            Step = step;
            Vaules = vaules;
            Unit = unit;
        }

        /// <summary>
        /// 拖动滑块范围类型：double或array
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 拖动滑块最小值
        /// </summary>
        public object Min { get; set; }

        /// <summary>
        /// 拖动滑块最大值
        /// </summary>
        public object Max { get; set; }

        /// <summary>
        /// 默认值开始
        /// </summary>
        public object Form { get; set; }

        /// <summary>
        /// 默认值结束
        /// </summary>
        public object To { get; set; }

        /// <summary>
        /// 步长
        /// </summary>
        public object Step { get; set; }

        /// <summary>
        /// 可选值集合
        /// </summary>
        public object[] Vaules { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
    }
}
