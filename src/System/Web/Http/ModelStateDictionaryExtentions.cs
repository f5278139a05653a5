/*
 * Turns Web API model state into a list of field names with their error messages, dropping fields
 * that have none.
 */
using System.Linq;
using BRINELIO.Common;
using System.Web.Http.ModelBinding;
using System.Collections.Generic;
namespace System.Web.Http
{
    public static class ModelStateDictionaryExtentions
    {
        public static IList<ValidErrors> GetErrors(this ModelStateDictionary modelStateDictionary)
        {

            // Returns null for a null or empty dictionary, but an empty list when entries exist
            // and none has errors.
            if (modelStateDictionary != null && modelStateDictionary.Count > 0)
            {

                var list = modelStateDictionary.Select(item => new BRINELIO.Common.ValidErrors()
                {
                    Field = item.Key,
                    ErrorMessages = item.Value.Errors.Select(error => error.ErrorMessage).ToList()
                }).ToList();
                if (list != null) list = list.Where(m => m.ErrorMessages.Count > 0).ToList();
                return list;
            }
            return null;
        }
    }
}
