using System.Collections.Generic;

namespace JsonDataClass.V2
{
    /// <summary>
    /// A pallet: its own EPC and the EPCs of the cartons on it.
    /// </summary>
    public class JsonSerial
    {
        public string SerialNo { get; set; }
        public string EpcNo { get; set; }
        public List<string> ChildEpcs { get; set; }
        public bool IsIssued { get; set; }
    }
}
