/*
 * Holds one entry of the DataTables server-side request's columns array; DataTablesParam reads its
 * Data, Name and Search to build filters and sorts.
 */
using Newtonsoft.Json;
using System;

namespace BRINELIO.Common.Mvc.DataTables
{
    [Serializable]
    public class DataTablesColumn
    {
        [JsonProperty("data")]
        [System.Runtime.Serialization.DataMember(Name = "data")]
        public string Data { get; set; }

        /// <summary>
        /// GetFilter ignores a column unless both Name and Data are non-blank, and a Name of
        /// Keyword or Start/End plus Data changes how it filters.
        /// </summary>
        [JsonProperty("name")]
        [System.Runtime.Serialization.DataMember(Name = "name")]
        public string Name { get; set; }

        [JsonProperty("orderable")]
        [System.Runtime.Serialization.DataMember(Name = "orderable")]
        public bool Orderable { get; set; }

        [JsonProperty("search")]
        [System.Runtime.Serialization.DataMember(Name = "search")]
        public DataTablesSearch Search { get; set; }

        [JsonProperty("searchable")]
        [System.Runtime.Serialization.DataMember(Name = "searchable")]
        public bool Searchable { get; set; }
    }
}
