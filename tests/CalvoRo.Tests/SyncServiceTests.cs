using CalvoRo.Models;
using CalvoRo.Services;
using JsonDataClass.Mongo;
using JsonDataClass.V2;
using Xunit;

namespace CalvoRo.Tests;

/// <summary>
/// SyncService's calls against the stand-in server, joined as the program joins them. The server is
/// shared, so a test that changes its state changes only what no other test reads.
/// </summary>
[Collection(SyncServiceCollection.Name)]
public class SyncServiceTests
{
    /// <summary>
    /// Used where a call takes a whole URL rather than a route on the client's base address.
    /// </summary>
    private readonly string _address;

    /// <summary>
    /// xUnit hands in the collection's single fixture and builds a new instance for each test, so
    /// the static client is set again before every test.
    /// </summary>
    public SyncServiceTests(ServerFixture server)
    {
        SyncService.RestClient = server.Client;
        _address = server.Address;
    }

    /// <summary>
    /// Each test that needs a token logs in again, so no token is shared between tests.
    /// </summary>
    private static async Task<string> LoginAsync()
    {
        return (await SyncService.ApiLogin("gate1", "gate1pass")).Token;
    }

    /// <summary>
    /// Two tags from two readers, so the server's reply counts "2 stored.".
    /// </summary>
    private static List<TagModel> Tags()
    {
        return [new TagModel { EPC = "FFFF00000000000000000001", READER = "1" }, new TagModel { EPC = "201800000000000000000001", READER = "2" }];
    }

    [Fact]
    public async Task ApiLogin_RightPassword_GivesTokenAndStoreCode()
    {
        var resp = await SyncService.ApiLogin("gate1", "gate1pass");

        Assert.True(resp.Success);
        Assert.False(string.IsNullOrEmpty(resp.Token));
        Assert.Equal("ST01", resp.StoreCode);
    }

    [Fact]
    public async Task ApiLogin_WrongPassword_FailsWithMessage()
    {
        var resp = await SyncService.ApiLogin("gate1", "wrong");

        Assert.False(resp.Success);
        Assert.Null(resp.Token);
        Assert.False(string.IsNullOrEmpty(resp.Message));
    }

    [Fact]
    public async Task GetRfidStations_GivesStationsWithReadersAndAntennas()
    {
        // The token from a fresh login is the only argument. The call itself is synchronous.
        var resp = SyncService.GetRfidStations(await LoginAsync());

        Assert.True(resp.Success);
        Assert.Equal(new[] { "GATE-1", "BAY-1" }, resp.Stations.Select(s => s.StationName));
        Assert.Equal(new[] { "1", "2" }, resp.Stations[0].ReaderList.Select(r => r.Model));
        var antenna = resp.Stations[0].ReaderList[0].Configs[0];
        // The tuple compares antenna number, power and RSSI in one assertion.
        Assert.Equal((1, 27.5m, -70d), (antenna.AntNo, antenna.Power, antenna.RSSI));
    }

    [Fact]
    public void PostRfidRaw_StoresPostedTags()
    {
        // The full URL is built from the fixture's address, and the API key and store code travel
        // with the tags.
        var resp = SyncService.PostRfidRaw(_address + "/V2/rfid/Reader/PostRfidRaw", "key", "ST01", Tags());

        Assert.True(resp.Success);
        Assert.Equal("2 stored.", resp.Message);
    }

    [Fact]
    public void PostRfidRaw_WithoutApiKey_FailsWithStatus()
    {
        // An empty API key gets an Unauthorized answer, and its status text ends up in Message.
        var resp = SyncService.PostRfidRaw(_address + "/V2/rfid/Reader/PostRfidRaw", "", "ST01", Tags());

        Assert.False(resp.Success);
        Assert.Contains("Unauthorized", resp.Message);
    }

    [Fact]
    public async Task GetItemSerialRangeId_WithoutDate_GivesWholeRange()
    {
        // Without a date the range covers every serial, ids 1 to 4.
        var resp = SyncService.GetItemSerialRangeId(null, await LoginAsync());

        Assert.True(resp.Success);
        Assert.Equal((1, 4), (resp.StartId, resp.LastId));
    }

    [Fact]
    public async Task GetItemSerialRangeId_WithDate_GivesSerialsChangedAfterIt()
    {
        // With a date only serials changed after it count, which gives ids 3 to 4.
        var resp = SyncService.GetItemSerialRangeId(new DateTime(2024, 5, 2, 9, 0, 0), await LoginAsync());

        Assert.True(resp.Success);
        Assert.Equal((3, 4), (resp.StartId, resp.LastId));
    }

    [Fact]
    public async Task GetItemSerialsByRange_GivesSerialsInRange()
    {
        // The range includes both ends, so ids 2 and 3 give two serials.
        var resp = SyncService.GetItemSerialsByRange(2, 3, await LoginAsync());

        Assert.True(resp.Success);
        Assert.Equal(new[] { "E28000000000000000000002", "E28000000000000000000003" }, resp.Serials.Select(s => s.Epc));
    }

    [Fact]
    public async Task UpdateItemSerialsMySql_PostsSerials()
    {
        var token = await LoginAsync();
        // All four serials are fetched by range and wrapped in MarkSoldSerialModel, and that list
        // is what gets posted.
        var serials = SyncService.GetItemSerialsByRange(1, 4, token).Serials.Select(s => new MarkSoldSerialModel(s)).ToList();

        var resp = SyncService.UpdateItemSerialsMySql("V2/MarkSold/UpdateItemSerials", serials, token);

        Assert.True(resp.Success);
        Assert.Equal("4 stored.", resp.Message);
    }

    [Fact]
    public void GetItemSerialRangeId_TokenNotIssued_Fails()
    {
        // A token the server never issued is refused.
        var resp = SyncService.GetItemSerialRangeId(null, "not-issued");

        Assert.False(resp.Success);
    }

    [Fact]
    public void GetDeliveryOrders_GivesOneEntryPerVehicle()
    {
        // This call takes no token.
        var resp = SyncService.GetDeliveryOrders();

        Assert.True(resp.Success);
        Assert.Equal(new[] { "WP-CAB-1234", "WP-LB-5678" }, resp.Orders.Select(o => o.Vehicle.VehicleNo));
        Assert.Equal(new[] { 1001L, 1002L }, resp.Orders[0].OrderIds);
        Assert.Equal(new[] { "P-0001", "P-0002", "P-0003" }, resp.Orders[0].PalletSerials);
    }

    [Fact]
    public void GetDeliveryOrderSerials_GivesVehiclesPallets()
    {
        // Single picks the vehicle and throws if it is missing or listed twice.
        var order = SyncService.GetDeliveryOrders().Orders.Single(o => o.Vehicle.VehicleNo == "WP-CAB-1234");

        var resp = SyncService.GetDeliveryOrderSerials(order.OrderIds);

        Assert.True(resp.Success);
        // The serials returned for the vehicle's order ids match the pallets its order entry
        // listed.
        Assert.Equal(order.PalletSerials, resp.SerialNos.Select(s => s.SerialNo));
        Assert.Equal(new[] { "DO-1001", "DO-1002" }, resp.Orders.Select(o => o.OrderNo));
    }

    [Fact]
    public void UpdateDeliveryOrders_IssuesPallet_AndIssuingAgainFails()
    {
        // P-0004 is not among the pallets the order tests read, so issuing it leaves their answers
        // unchanged. The second issue of the same pallet is the case expected to fail.
        var pallet = new JsonSerial { SerialNo = "P-0004" };

        var first = SyncService.UpdateDeliveryOrders(pallet);
        var again = SyncService.UpdateDeliveryOrders(pallet);

        Assert.True(first.Success);
        Assert.Contains("P-0004", first.Message);
        Assert.False(again.Success);
        Assert.False(string.IsNullOrEmpty(again.Message));
    }
}
