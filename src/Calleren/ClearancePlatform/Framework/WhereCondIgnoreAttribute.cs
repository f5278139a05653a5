/*
 * Marks condition properties that WhereCond skips before reading them.
 */
using System;

namespace Calleren.ClearancePlatform.Framework
{
    [AttributeUsage(AttributeTargets.Property)]
    public class WhereCondIgnoreAttribute : Attribute
    {
    }
}
