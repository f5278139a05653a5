using System.Collections.Generic;
using System.Drawing.Imaging;

namespace BRINELIO.Common
{
    /// <summary>
    /// 图片属性映射集合
    /// </summary>
    public class ImagePropertyCollection: Dictionary<ImageProperty, string>
    {
    }
}
