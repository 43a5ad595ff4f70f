// Stand-in for the reader maker's RFID3 host library (namespace Symbol.RFID3), which no registry
// serves. It is written from the calls that ReaderModel and ReaderSettingsWindow make, not from the
// maker's API. The "reader" is whatever listens on host:port over TCP: each text line it sends is
// one read, "EPC ANTENNA RSSI COUNT" separated by spaces, e.g. "FFFF00000001 1 -45 2".
using System.Net.Sockets;

namespace Symbol.RFID3
{
    public class RFIDReader : IDisposable
    {
        private readonly uint _timeout;
        private TcpClient _client;

        public RFIDReader(string hostName, uint port, uint timeoutMilliseconds)
        {
            HostName = hostName;
            Port = port;
            _timeout = timeoutMilliseconds;
            Config = new ReaderConfig(ReaderCapabilities);
            Actions = new Actions(this);
        }

        public string HostName { get; }
        public uint Port { get; }
        public bool IsConnected { get; private set; }
        public ReaderCapabilities ReaderCapabilities { get; } = new ReaderCapabilities();
        public ReaderConfig Config { get; }
        public Actions Actions { get; }
        public Events Events { get; } = new Events();

        /// <summary>
        /// Opens the TCP connection and starts listening for reads; a timeout of 0 waits as long as
        /// the network does.
        /// </summary>
        public void Connect()
        {
            var client = new TcpClient();
            try
            {
                var connect = client.ConnectAsync(HostName, (int)Port);
                if (_timeout > 0 && !connect.Wait((int)_timeout))
                    throw new TimeoutException("Connection to " + HostName + ":" + Port + " timed out");
                connect.GetAwaiter().GetResult();
            }
            catch (Exception ex) when (ex is SocketException || ex is TimeoutException || ex is AggregateException)
            {
                client.Dispose();
                throw new OperationFailureException(RFIDResults.RFID_READER_CONNECTION_ERROR, ex.GetBaseException().Message);
            }

            _client = client;
            IsConnected = true;
            new Thread(() => Listen(client)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closes the connection from this side, without a DISCONNECTION_EVENT.
        /// </summary>
        public void Disconnect()
        {
            var client = _client;
            _client = null;
            IsConnected = false;
            Actions.Inventory.Running = false;
            client?.Dispose();
        }

        public void Dispose()
        {
            Disconnect();
        }

        private void Listen(TcpClient client)
        {
            try
            {
                using var reader = new StreamReader(client.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var tag = TagData.Parse(line);
                    if (tag != null && Actions.Buffer(tag))
                        Events.RaiseRead(this, tag);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
            }

            // Only a close by the peer reports a disconnection; Disconnect has already let go of
            // this client.
            if (_client == client)
            {
                _client = null;
                IsConnected = false;
                Actions.Inventory.Running = false;
                Events.RaiseStatus(this, Events.STATUS_EVENT_TYPE.DISCONNECTION_EVENT);
            }
        }

        internal void EnsureConnected()
        {
            if (!IsConnected)
                throw new OperationFailureException(RFIDResults.RFID_NOT_CONNECTED, "Reader is not connected");
        }
    }

    public class ReaderCapabilities
    {
        public string ModelName { get; } = "RFID3 stand-in reader";
        public string FirwareVersion { get; } = "stand-in";

        /// <summary>
        /// Power levels in hundredths of dBm, 10.00 to 30.00 dBm in 0.10 steps.
        /// </summary>
        public int[] TransmitPowerLevelValues { get; } = Enumerable.Range(0, 201).Select(i => 1000 + i * 10).ToArray();
    }

    public enum RFIDResults
    {
        RFID_READER_CONNECTION_ERROR,
        RFID_NOT_CONNECTED
    }

    public class OperationFailureException : Exception
    {
        public OperationFailureException(RFIDResults result, string statusDescription) : base(statusDescription)
        {
            Result = result;
            StatusDescription = statusDescription;
        }

        public RFIDResults Result { get; }
        public string StatusDescription { get; }
    }

    public class InvalidUsageException : Exception
    {
        public InvalidUsageException(string message) : base(message)
        {
        }
    }
}
