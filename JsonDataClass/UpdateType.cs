/*
 * Lists the update actions a record can take, with EnumMember names for serializers that honour
 * them.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace JsonDataClass
{
    public enum UpdateType
    {
        [EnumMember(Value = "Update")]
        [JsonConverter(typeof(StringEnumConverter))]
        Update,
        [EnumMember(Value = "Cancel")]
        [JsonConverter(typeof(StringEnumConverter))]
        Cancel,
        [EnumMember(Value = "Close")]
        [JsonConverter(typeof(StringEnumConverter))]
        Close,
        /// <summary>
        /// Posting serializes as "Unknown"; Deactivate and Reactivate carry no EnumMember, so they
        /// use their member names.
        /// </summary>
        [EnumMember(Value = "Unknown")]
        [JsonConverter(typeof(StringEnumConverter))]
        Posting,
        Deactivate,
        Reactivate
    }
}
