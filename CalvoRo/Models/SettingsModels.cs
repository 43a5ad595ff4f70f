/*
 * Plain classes with public properties that hold API, sync and user configuration, plus a success
 * flag with an optional message for operation results.
 */
using System;

namespace CalvoRo.Models;

public class ResponseMessage
{
    public bool Success { get; set; }
    public string? Message { get; set; }
}

public class RfidSettings
{
    public string ApiKey { get; set; }
    public string ApiRoute { get; set; }
}

public class SyncSettings
{
    public bool AlwaysFullSync { get; set; }
    public DateTime? LastSync { get; set; }
    public string ApiRoute { get; set; }
    /// <summary>
    /// These defaults hold until a value is assigned: a sync interval of 30, a local MongoDB host
    /// and a batch size of 50000.
    /// </summary>
    public int SyncInterval { get; set; } = 30;
    public string MongoHost { get; set; } = "127.0.0.1";
    public int BatchSize { get; set; } = 50000;
}

public class UserSettings
{
    public string? Username { get; set; }
    public string? Password { get; set; }
    public string? Email { get; set; }
    public string? Token { get; set; }
    public string? ApiKey { get; set; }
    public string? ServerHost { get; set; }
    public int ServerPort { get; set; }
    public string? LocalHost { get; set; }
    public int LocalPort { get; set; }
    /// <summary>
    /// As a non-nullable DateTime, this reads as DateTime.MinValue when it has never been set.
    /// </summary>
    public DateTime ValidTill { get; set; }
    public string? StoreCode { get; set; }
    public bool AutoLogin { get; set; }
    public bool EnableLocalSync { get; set; }
}
