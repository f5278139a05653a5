/*
 * Wraps an error text in the error field that DataTables reads from a failed server response.
 */
using Newtonsoft.Json;

namespace BRINELIO.Common.Mvc.DataTables
{
    public class DataTablesError
    {
        public DataTablesError()
        { 
            
        }

        /// <summary>
        /// A null ResultMessage falls back to a fixed retry prompt instead of a null error.
        /// </summary>
        public DataTablesError(ResultMessage message)
        {
            if (message == null)
            {
                Error = "请求失败，请重试！";
            }
            else
            {
                Error = message.Message;
            }
        }
        public DataTablesError(string error)
        {
            this.Error = error;
        }
        [JsonProperty("error")]
        [System.Runtime.Serialization.DataMember(Name = "error")]
        public string Error { get; set; }
    }
}
