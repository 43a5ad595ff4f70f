// Stand-in for the central server that CalvoRo talks to through SyncService. It answers the routes
// SyncService calls, keeps its state in memory and takes its starting data from ServerData.json
// beside the assembly.
using Server;

CentralServer.Build(args).Run();
