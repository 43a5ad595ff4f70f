// Stand-in for the central server that CalvoRo talks to through SyncService: its data, loaded from
// ServerData.json, and the answers computed from it.
using System.Globalization;
using System.Text.Json;
using JsonDataClass.Sync;
using JsonDataClass.V2;

namespace Server;

public class ServerUser
{
    public string Username { get; set; }
    public string Password { get; set; }
    public string StoreCode { get; set; }
}

public class DeliveryOrder
{
    public long Id { get; set; }
    public string OrderNo { get; set; }
    public JsonVehicle Vehicle { get; set; }
    public List<JsonSerial> Pallets { get; set; }
}

/// <summary>
/// An item serial as the server keeps it: the posted fields plus its id and when it last changed.
/// </summary>
public class ItemSerial : JsonSerialInfo
{
    public int Id { get; set; }
    public DateTime UpdatedDate { get; set; }
}

/// <summary>
/// The server's data and the answers computed from it. The tokens, the posted reads and serials and
/// the pallets change, so every call that touches them holds one lock; answers carry copies of the
/// pallets. The rest of the data is only read.
/// </summary>
public class ServerState
{
    public List<ServerUser> Users { get; set; }
    public List<RfidStation> Stations { get; set; }
    public List<DeliveryOrder> DeliveryOrders { get; set; }
    public List<ItemSerial> ItemSerials { get; set; }

    private readonly object _lock = new();
    private readonly HashSet<string> _tokens = [];
    private readonly List<(string Epc, string PosId, string StoreCode)> _rawReads = [];
    private readonly Dictionary<string, JsonSerialInfo> _soldSerials = [];

    public static ServerState Load(string path)
    {
        return JsonSerializer.Deserialize<ServerState>(File.ReadAllText(path));
    }

    public JsonAuthResponse Login(JsonAuth auth)
    {
        lock (_lock)
        {
            var user = Users.FirstOrDefault(u => u.Username == auth.Username && u.Password == auth.Password);
            if (user == null)
            {
                return new JsonAuthResponse { Success = false, Message = "Wrong username or password." };
            }
            var token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            return new JsonAuthResponse { Success = true, Token = token, StoreCode = user.StoreCode };
        }
    }

    public bool IsIssuedToken(string token)
    {
        lock (_lock)
        {
            return _tokens.Contains(token);
        }
    }

    public RfidStationResp GetStations()
    {
        return new RfidStationResp { Success = true, Stations = Stations };
    }

    public JsonReaderCfgResponse GetReaders()
    {
        return new JsonReaderCfgResponse { Success = true, Readers = Stations.SelectMany(s => s.ReaderList).ToList() };
    }

    public JsonPostingResponse PostRaw(JsonPosting posting)
    {
        var serials = posting.Serials ?? [];
        lock (_lock)
        {
            _rawReads.AddRange(serials.Select(s => (s.Epc, s.PosId, posting.StoreCode)));
        }
        return Stored(serials.Count);
    }

    /// <summary>
    /// Null when lastSyncDate is neither empty nor in the form yyyy-MM-dd HH:mm:ss.
    /// </summary>
    public JsonBatchRangeResponse GetSerialRange(string lastSyncDate)
    {
        var after = DateTime.MinValue;
        if (!string.IsNullOrEmpty(lastSyncDate)
            && !DateTime.TryParseExact(lastSyncDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out after))
        {
            return null;
        }
        var ids = ItemSerials.Where(s => s.UpdatedDate > after).Select(s => s.Id).ToList();
        return new JsonBatchRangeResponse
        {
            Success = true,
            StartId = ids.Count > 0 ? ids.Min() : 0,
            LastId = ids.Count > 0 ? ids.Max() : 0
        };
    }

    public JsonSerialInfoResponse GetSerialsByRange(int startId, int lastId)
    {
        return new JsonSerialInfoResponse
        {
            Success = true,
            Serials = ItemSerials.Where(s => s.Id >= startId && s.Id <= lastId).Cast<JsonSerialInfo>().ToList()
        };
    }

    public JsonPostingResponse UpdateSerials(JsonPosting posting)
    {
        var serials = posting.Serials ?? [];
        lock (_lock)
        {
            foreach (var serial in serials)
            {
                _soldSerials[serial.Epc] = serial;
            }
        }
        return Stored(serials.Count);
    }

    public JsonOrderResponse GetOrders()
    {
        lock (_lock)
        {
            var orders = DeliveryOrders
                .Where(o => o.Pallets.Any(p => !p.IsIssued))
                .GroupBy(o => o.Vehicle.VehicleNo)
                .Select(g => new JsonOrder
                {
                    OrderIds = g.Select(o => o.Id).ToList(),
                    Vehicle = g.First().Vehicle,
                    PalletSerials = g.SelectMany(o => o.Pallets).Select(p => p.SerialNo).ToList()
                })
                .ToList();
            return new JsonOrderResponse { Success = true, Orders = orders };
        }
    }

    public JsonSerialResponse GetOrderSerials(List<long> orderIds)
    {
        lock (_lock)
        {
            var orders = DeliveryOrders.Where(o => orderIds.Contains(o.Id)).ToList();
            return new JsonSerialResponse
            {
                Success = true,
                SerialNos = orders.SelectMany(o => o.Pallets).Select(p => new JsonSerial
                {
                    SerialNo = p.SerialNo,
                    EpcNo = p.EpcNo,
                    ChildEpcs = p.ChildEpcs,
                    IsIssued = p.IsIssued
                }).ToList(),
                Orders = orders.Select(o => new JsonDeliveryOrder
                {
                    OrderNo = o.OrderNo,
                    IsIssued = o.Pallets.All(p => p.IsIssued)
                }).ToList()
            };
        }
    }

    public JsonPostingResponse IssuePallet(JsonSerialPosting posting)
    {
        var serialNo = posting.Serials?.FirstOrDefault()?.SerialNo;
        lock (_lock)
        {
            var pallet = DeliveryOrders.SelectMany(o => o.Pallets).FirstOrDefault(p => p.SerialNo == serialNo);
            if (pallet == null)
            {
                return new JsonPostingResponse { Success = false, Message = $"Pallet {serialNo} is not known." };
            }
            if (pallet.IsIssued)
            {
                return new JsonPostingResponse { Success = false, Message = $"Pallet {serialNo} is already issued." };
            }
            pallet.IsIssued = true;
            return new JsonPostingResponse { Success = true, Message = $"Pallet {serialNo} issued." };
        }
    }

    private static JsonPostingResponse Stored(int count)
    {
        return new JsonPostingResponse { Success = true, Message = $"{count} stored." };
    }
}
