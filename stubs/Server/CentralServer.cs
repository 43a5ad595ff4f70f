// Stand-in for the central server that CalvoRo talks to through SyncService: the routes it answers.
using JsonDataClass.Sync;
using JsonDataClass.V2;
using Microsoft.AspNetCore.Mvc;

namespace Server;

public static class CentralServer
{
    /// <summary>
    /// Builds the server with fresh state loaded from ServerData.json; the caller runs or starts it.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var state = ServerState.Load(Path.Combine(AppContext.BaseDirectory, "ServerData.json"));
        var app = WebApplication.CreateBuilder(args).Build();

        app.MapGet("/", () => Results.Ok());
        app.MapPost("V2/Authenticate/Login", (JsonAuth auth) => state.Login(auth));

        // Routes to which SyncService sends x-api-key: any non-empty key is accepted.
        var keyed = app.MapGroup("V2").AddEndpointFilter(async (context, next) =>
            string.IsNullOrEmpty(context.HttpContext.Request.Headers["x-api-key"])
                ? Results.Unauthorized()
                : await next(context));
        // The data and byWarehouse filters are not read: every station is returned.
        keyed.MapGet("rfid/Reader/GetRFIDStations", () => state.GetStations());
        keyed.MapPost("rfid/Reader/PostRfidRaw", (JsonPosting posting) => state.PostRaw(posting));
        keyed.MapGet("MarkSold/GetRfidReaderSettings", () => state.GetReaders());
        keyed.MapGet("Garmenix/Issuance/GetDeliveryOrders", () => state.GetOrders());
        // RestSharp sends the order ids as a JSON body on this GET, so the body is bound explicitly.
        keyed.MapGet("Garmenix/Issuance/GetDeliveryOrderSerials", ([FromBody] List<long> orderIds) => state.GetOrderSerials(orderIds ?? []));
        keyed.MapPost("Garmenix/Issuance/UpdateDeliveryOrders", (JsonSerialPosting posting) => state.IssuePallet(posting));

        // Routes to which SyncService sends a bearer token: only tokens issued by Login are accepted.
        var bearer = app.MapGroup("V2").AddEndpointFilter(async (context, next) =>
        {
            string authorization = context.HttpContext.Request.Headers.Authorization;
            return authorization != null && authorization.StartsWith("Bearer ") && state.IsIssuedToken(authorization["Bearer ".Length..])
                ? await next(context)
                : Results.Unauthorized();
        });
        bearer.MapGet("MarkSold/GetItemSerialRangeId", (string lastSyncDate) =>
            state.GetSerialRange(lastSyncDate) is { } range ? Results.Ok(range) : Results.BadRequest());
        bearer.MapGet("MarkSold/GetItemSerialsByRange", (int startId, int lastId) => state.GetSerialsByRange(startId, lastId));
        bearer.MapPost("MarkSold/UpdateItemSerials", (JsonPosting posting) => state.UpdateSerials(posting));

        return app;
    }
}
