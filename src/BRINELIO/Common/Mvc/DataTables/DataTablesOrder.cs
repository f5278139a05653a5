/*
 * Binds one entry of the request's order array: a zero-based index into the columns list and a
 * direction that GetSort accepts only as asc or desc.
 */
using Newtonsoft.Json;
using System;

namespace BRINELIO.Common.Mvc.DataTables
{
    [Serializable]
    public class DataTablesOrder
    {
        [JsonProperty("column")]
        [System.Runtime.Serialization.DataMember(Name = "column")]
        public int Column { get; set; }

        [JsonProperty("dir")]
        [System.Runtime.Serialization.DataMember(Name = "dir")]
        public string Dir { get; set; }
    }
}
