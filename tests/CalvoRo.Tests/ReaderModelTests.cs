using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using CalvoRo.Models;
using Xunit;

namespace CalvoRo.Tests
{
    /// <summary>
    /// Plays the reader over TCP on 127.0.0.1:5084, the port ReaderModel connects to; one line is
    /// one read, "EPC ANTENNA RSSI COUNT".
    /// </summary>
    public class ReaderModelTests
    {
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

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
            var listener = new TcpListener(IPAddress.Loopback, 5084);
            listener.Start();
            try
            {
                var connected = new TaskCompletionSource<string>();
                var dropped = new TaskCompletionSource<bool>();
                var reads = new BlockingCollection<TagModel[]>();
                var reader = NewReader();
                reader.ConnectStatus += name => connected.TrySetResult(name);
                reader.DisconnectStatus += success => dropped.TrySetResult(success);
                reader.TagRead += tags => reads.Add(tags);

                using var peer = await listener.AcceptTcpClientAsync().WaitAsync(Timeout);
                Assert.Equal("1", await connected.Task.WaitAsync(Timeout));

                var writer = new StreamWriter(peer.GetStream()) { AutoFlush = true };
                writer.WriteLine("FFFF00000002 2 -40 9");
                writer.WriteLine("FFFF00000001 1 -45 2");
                writer.WriteLine("FFFF00000001 1 -44 3");

                TagModel[] seen;
                do
                    Assert.True(reads.TryTake(out seen, Timeout), "no read with the summed count");
                while (seen.Single().COUNT < 5);
                var tag = seen.Single();
                Assert.Equal("FFFF00000001", tag.EPC);
                Assert.Equal(5, tag.COUNT);
                Assert.Equal(1, tag.ANTENNA);
                Assert.Equal("1", tag.READER);
                Assert.Equal("Gate 1", tag.STATION);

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
        public async Task AReaderThatCannotBeReachedNeverReportsConnected()
        {
            var connected = false;
            var reader = NewReader();
            reader.ConnectStatus += name => connected = true;

            await Task.Delay(TimeSpan.FromSeconds(2));

            Assert.False(connected);
            Assert.False(reader.IsConnected);
        }
    }
}
