/*
 * Holds a lower and an upper bound, serialized with a data contract name built from the type
 * argument; WhereCond applies each non-null bound.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Calleren.ClearancePlatform.Framework
{
    [DataContract(Name = "RangeOf{0}")]
    public class Range<T>
    {
        public Range()
        { }

        public Range(T from, T to)
        {
            this.From = from;
            this.To = to;
        }

        [DataMember]
        public T From { get; set; }

        [DataMember]
        public T To { get; set; }
    }

}
