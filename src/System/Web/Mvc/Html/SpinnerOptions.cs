namespace System.Web.Mvc.Html
{
    /// <summary>
    /// Spinner（微调数字框控件）配置
    /// </summary>
    public class SpinnerOptions
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public SpinnerOptions()
        {
            // Every constructor runs this first, so culture, format and step are always set even
            // when Min and Max stay null.
            Culture = "zh";
            NumberFormat = "n";
            Step = 1M;
        }

        /// <summary>
        /// Max stays null, leaving the spinner with no upper bound.
        /// </summary>
        public SpinnerOptions(decimal min) : this()
        {
            Min = min;
        }

        /// <summary>
        /// No check is made that min is not above max.
        /// </summary>
        public SpinnerOptions(decimal min, decimal max) : this()
        {
            Min = min;
            Max = max;
        }

        /// <summary>
        /// 控件渲染语音类型，默认ZH
        /// </summary>
        public string Culture { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public decimal? Min { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public decimal? Max { get; set; }

        /// <summary>
        /// 数字格式
        /// </summary>
        public string NumberFormat { get; set; }

        /// <summary>
        /// 步长
        /// </summary>
        public decimal Step { get; set; }

        /// <summary>
        /// 单位名称
        /// </summary>
        public string Unit { get; set; }
    }
}
