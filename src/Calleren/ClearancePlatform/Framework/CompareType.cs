/*
 * Three comparison modes; with no access modifier, the enum is internal to its assembly.
 */
namespace Calleren.ClearancePlatform.Framework
{
    enum CompareType
    {
        Equal=0,
        GreaterThanOrEqual=1,
        LessThanOrEqual=2
    }
}
