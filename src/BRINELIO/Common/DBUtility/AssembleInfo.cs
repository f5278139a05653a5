/*
 * Bundles reflection handles for reading a named column from a data source type, plus two
 * CanSetted overloads that report whether a record holds a non-null value for a column name. The
 * constructor picks the matching overload and the type's string indexer by parameter types.
 */
using System;
using System.Data;
using System.Reflection;

namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// AssembleInfo
    /// </summary>
    public class AssembleInfo
    {
        /// <summary>
        /// MethodName
        /// </summary>
        public string MethodName;
        /// <summary>
        /// SourceType
        /// </summary>
        public Type SourceType;
        /// <summary>
        /// CanSettedMethod
        /// </summary>
        public MethodInfo CanSettedMethod;
        /// <summary>
        /// GetValueMethod
        /// </summary>
        public MethodInfo GetValueMethod;

        /// <summary>
        /// AssembleInfo
        /// </summary>
        /// <param name="type"></param>
        public AssembleInfo(Type type)
        {
            SourceType = type;
            // For typeof(DataRow) this gives "ConvertDataRowTo".
            MethodName = "Convert" + type.Name + "To";
            // Looks up the static CanSetted overload whose first parameter fits type; the result
            // is null when none does.
            CanSettedMethod = GetType().GetMethod("CanSetted", new[] { type, typeof(string) });
            // get_Item is the compiled name of the string indexer getter, as in dr["Name"]; the
            // result is null when type has no such indexer.
            GetValueMethod = type.GetMethod("get_Item", new[] { typeof(string) });
        }

        /// <summary>
        /// CanSetted:IDataRecord
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool CanSetted(IDataRecord dr, string name)
        {
            var result = false;
            // Columns are scanned in order with a culture-aware, case-insensitive name match; a
            // matching column holding DBNull does not stop the scan, and the first matching column
            // with a value returns true.
            for (var i = 0; i < dr.FieldCount; i++)
            {
                if (dr.GetName(i).Equals(name, StringComparison.CurrentCultureIgnoreCase) &&
                    !dr[i].Equals(DBNull.Value))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// CanSetted:DataRow
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool CanSetted(DataRow dr, string name)
        {
            // Checking Contains first keeps IsNull from throwing on a column the table does not
            // have.
            return dr.Table.Columns.Contains(name) && !dr.IsNull(name);
        }
    }
}
