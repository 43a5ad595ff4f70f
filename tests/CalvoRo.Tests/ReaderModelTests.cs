using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using CalvoRo.Models;
using Xunit;

namespace CalvoRo.Tests
{
    /// <summary>
    /// Plays the reader over TCP on 127.0.0.1:5084, the port ReaderModel connects to; one line is
    /// one read, "EPC ANTENNA RSSI COUNT". ReaderModel writes the log that LogHelperTests reads,
    /// so the two run one at a time.
    /// </summary>
    [Collection(LogFile)]
    public class ReaderModelTests
    {
        /// <summary>
        /// LogHelperTests names the same collection, so both classes share this name.
        /// </summary>
        public const string LogFile = "Log file";

        /// <summary>
        /// Ten seconds for each wait on an accept, an event or a read batch.
        /// </summary>
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Antenna 1 is enabled and antenna 2 is disabled at the same power, so only the enabled
        /// flag tells them apart. The first test expects every read to carry ReaderName "1" and
        /// Station "Gate 1".
        /// </summary>
        static ReaderModel NewReader() => new ReaderModel("127.0.0.1")
        {
            ReaderName = "1",
            Station = "Gate 1",
            AntennaList = new List<AntennaModel>
            {
                new AntennaModel { AntennaId = 1, IsEnabled = true, Power = 27.5m },
                new AntennaModel { AntennaId = 2, IsEnabled = false, Power = 27.5m }
            }
        };

        [Fact]
        public async Task ReadsOnEnabledAntennasBecomeTagReadsAndADropIsReported()
        {
            // The listener has to be up before NewReader runs, because the constructor's connect
            // goes to 5084 straight away.
            var listener = new TcpListener(IPAddress.Loopback, 5084);
            listener.Start();
            try
            {
                // TrySetResult is used because an event that fires a second time would make
                // SetResult throw inside the model's handler.
                var connected = new TaskCompletionSource<string>();
                var dropped = new TaskCompletionSource<bool>();
                // TagRead can fire on the reader's listening thread, so batches pass through a
                // thread-safe queue that the test drains with a timeout.
                var reads = new BlockingCollection<TagModel[]>();
                var reader = NewReader();
                reader.ConnectStatus += name => connected.TrySetResult(name);
                reader.DisconnectStatus += success => dropped.TrySetResult(success);
                reader.TagRead += tags => reads.Add(tags);

                // The accepted socket is the reader's side, and the test writes its reads into it.
                using var peer = await listener.AcceptTcpClientAsync().WaitAsync(Timeout);
                Assert.Equal("1", await connected.Task.WaitAsync(Timeout));

                var writer = new StreamWriter(peer.GetStream()) { AutoFlush = true };
                // This read is on disabled antenna 2. If it came through on its own with count 9,
                // the loop below would stop on it and the EPC check would fail.
                writer.WriteLine("FFFF00000002 2 -40 9");
                // Both lines are the same tag on antenna 1 with counts 2 and 3, so the expected
                // total is 2 + 3 = 5.
                writer.WriteLine("FFFF00000001 1 -45 2");
                writer.WriteLine("FFFF00000001 1 -44 3");

                TagModel[] seen;
                // Reads can arrive over several batches, for example one with count 2 before the
                // total reaches 5, so batches are taken until one shows at least 5. Single throws
                // if a batch holds more than one tag.
                do
                    Assert.True(reads.TryTake(out seen, Timeout), "no read with the summed count");
                while (seen.Single().COUNT < 5);
                var tag = seen.Single();
                Assert.Equal("FFFF00000001", tag.EPC);
                Assert.Equal(5, tag.COUNT);
                Assert.Equal(1, tag.ANTENNA);
                Assert.Equal("1", tag.READER);
                Assert.Equal("Gate 1", tag.STATION);

                // A close from the peer's side ends the stub's read loop, which raises
                // DISCONNECTION_EVENT. A Disconnect made on the reader's side would not raise it.
                peer.Close();
                Assert.True(await dropped.Task.WaitAsync(Timeout));
                Assert.False(reader.IsConnected);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task APowerOffTheTableTakesTheNextLevelAndLaterAntennasAreStillSet()
        {
            var listener = new TcpListener(IPAddress.Loopback, 5084);
            listener.Start();
            try
            {
                var connected = new TaskCompletionSource<string>();
                // 27.55 dBm is 2755 hundredths, which falls between the table levels 2750 and
                // 2760.
                var reader = new ReaderModel("127.0.0.1")
                {
                    ReaderName = "1",
                    AntennaList = new List<AntennaModel>
                    {
                        new AntennaModel { AntennaId = 1, IsEnabled = true, Power = 27.55m },
                        new AntennaModel { AntennaId = 2, IsEnabled = true, Power = 27.5m }
                    }
                };
                reader.ConnectStatus += name => connected.TrySetResult(name);

                using var peer = await listener.AcceptTcpClientAsync().WaitAsync(Timeout);
                await connected.Task.WaitAsync(Timeout);

                // The stand-in's levels run from 1000 in steps of 10: 2760 is index 176.
                Assert.Equal(176, reader.RfidReader.Config.Antennas[1].GetConfig().TransmitPowerIndex);
                // 27.5 dBm is 2750 = 1000 + 175 × 10, an exact level. Antenna 2 comes after the
                // off-table value, so this index shows that configuration went on past antenna 1.
                Assert.Equal(175, reader.RfidReader.Config.Antennas[2].GetConfig().TransmitPowerIndex);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task ConnectReachesTheReaderOnTheGivenPort()
        {
            // Port 0 lets the system pick a free port, which leaves 5084 unused for this test.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var port = (uint)((IPEndPoint)listener.LocalEndpoint).Port;
                var accept = listener.AcceptTcpClientAsync();
                // Nothing listens on 5084, so the constructor's connect fails. A Connect made while
                // that attempt still runs is dropped, so it is made again until one takes.
                var reader = NewReader();
                // At most 50 tries of 200 ms each, about 10 seconds, stopping as soon as the
                // listener has accepted.
                for (var tries = 0; tries < 50 && !accept.IsCompleted; tries++)
                {
                    reader.Connect("127.0.0.1", port);
                    await Task.WhenAny(accept, Task.Delay(200));
                }

                using var peer = await accept.WaitAsync(Timeout);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task AReaderThatCannotBeReachedNeverReportsConnected()
        {
            // No listener is started here, so nothing answers on 5084.
            var connected = false;
            var reader = NewReader();
            reader.ConnectStatus += name => connected = true;

            // Two seconds lets the constructor's connect attempt run its course before the checks.
            await Task.Delay(TimeSpan.FromSeconds(2));

            Assert.False(connected);
            Assert.False(reader.IsConnected);
        }
    }
}
