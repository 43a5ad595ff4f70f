using Microsoft.AspNetCore.Builder;
using RestSharp;
using Server;
using Xunit;

namespace CalvoRo.Tests;

/// <summary>
/// Runs one stand-in central server on a free loopback port for the tests that call SyncService.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    private WebApplication _app;

    public string Address { get; private set; }
    public RestClient Client { get; private set; }

    public async Task InitializeAsync()
    {
        _app = CentralServer.Build(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning"]);
        await _app.StartAsync();
        Address = _app.Urls.First();
        Client = new RestClient(Address);
    }

    public async Task DisposeAsync()
    {
        Client.Dispose();
        await _app.DisposeAsync();
    }
}

/// <summary>
/// SyncService.RestClient is static, so every test class that sets it belongs to this collection,
/// whose tests run one at a time.
/// </summary>
[CollectionDefinition(Name)]
public class SyncServiceCollection : ICollectionFixture<ServerFixture>
{
    public const string Name = "SyncService";
}
