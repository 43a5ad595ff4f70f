/*
 * List of reader stations. The parameterless JSON constructor starts the list empty, so it is not
 * null when the JSON leaves it out.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace CalvoRo.Models;
public class ReaderSettings
{
    [JsonConstructor]
    public ReaderSettings()
    {
        Stations = new List<RfidStationModel>();
    }

    public List<RfidStationModel> Stations { get; set; }
}
