/*
 * Shapes a DataTables server-side response using the legacy property names, carrying the current
 * page rows and the record counts.
 */
using Newtonsoft.Json;

namespace BRINELIO.Common.Mvc.DataTables
{
    [System.Runtime.Serialization.DataContract]
    public class DataTablesData
    {
        public DataTablesData()
        { 
        }

        /// <summary>
        /// Treats the array as the whole result, so the total is its length; a null array throws
        /// NullReferenceException.
        /// </summary>
        public DataTablesData(object[] data)
        {
            aaData = data;
            iTotalRecords = data.Length;
        }

        public DataTablesData(object[] data, int totalRecords)
        {
            aaData = data;
            iTotalRecords = totalRecords;
        }

        [JsonProperty("aaData")]
        [System.Runtime.Serialization.DataMember(Name = "aaData")]
        public object[] aaData { get; set; }

        /// <summary>
        /// Always equals iTotalRecords, so the filtered count sent back matches the total.
        /// </summary>
        [JsonProperty("iTotalDisplayRecords")]
        [System.Runtime.Serialization.DataMember(Name = "iTotalDisplayRecords")]
        public int iTotalDisplayRecords
        {
            get
            {
                return iTotalRecords;
            }
        }

        [JsonProperty("iTotalRecords")]
        [System.Runtime.Serialization.DataMember(Name = "iTotalRecords")]
        public int iTotalRecords { get; set; }

        /// <summary>
        /// Stays 0 unless the caller copies the request's counter into it.
        /// </summary>
        [JsonProperty("sEcho")]
        [System.Runtime.Serialization.DataMember(Name = "sEcho")]
        public int sEcho { get; set; }
    }
}
