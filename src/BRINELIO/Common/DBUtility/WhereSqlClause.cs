/*
 * Carries WHERE clause text together with the parameter values it uses.
 */
namespace BRINELIO.Common.DBUtility
{
    /// <summary>
    /// WHERE条件Model
    /// </summary>
    public class WhereSqlClause
    {
        public WhereSqlClause() { }
        public string Where { get; set; }
        public object[] WhereParams { get; set; }
    }

}
