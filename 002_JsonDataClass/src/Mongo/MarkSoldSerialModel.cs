using JsonDataClass.Sync;

namespace JsonDataClass.Mongo
{
    /// <summary>
    /// A mark-sold serial as the local store keeps it; its fields are those of JsonSerialInfo.
    /// </summary>
    public class MarkSoldSerialModel : JsonSerialInfo
    {
    }
}
