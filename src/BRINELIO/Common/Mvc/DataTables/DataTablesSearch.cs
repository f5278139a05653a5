/*
 * Binds a search object from the request; GetFilter trims Value and uses it as the column or
 * keyword search text, skipping it when blank.
 */
using Newtonsoft.Json;
using System;

namespace BRINELIO.Common.Mvc.DataTables
{
    [Serializable]
    public class DataTablesSearch
    {
        [JsonProperty("regex")]
        [System.Runtime.Serialization.DataMember(Name = "regex")]
        public bool Regex { get; set; }

        [JsonProperty("value")]
        [System.Runtime.Serialization.DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
