/*
 * Reads the image server host from appSettings once, when the class first loads.
 */
using System.Configuration;

namespace Calleren.ClearancePlatform.Framework
{
    public static class ConstantData
    {
        public static string ImgServerHost = ConfigurationManager.AppSettings["ImgServerHost"];
    }
}
