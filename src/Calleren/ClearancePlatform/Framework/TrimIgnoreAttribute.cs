/*
 * Marker attribute for properties, carrying no data.
 */
using System;

namespace Calleren.ClearancePlatform.Framework
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TrimIgnoreAttribute:Attribute
    {
    }
}
