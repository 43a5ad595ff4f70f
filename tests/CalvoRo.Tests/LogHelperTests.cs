using CalvoRo.Helpers;
using Xunit;

namespace CalvoRo.Tests
{
    [Collection(ReaderModelTests.LogFile)]
    public class LogHelperTests
    {
        [Fact]
        public void AnExceptionIsLoggedWithItsTypeAndMessage()
        {
            // The log file outlives a run, so the message is new each time.
            var message = "Reader did not answer " + Guid.NewGuid();
            LogHelper.LogWrite(new InvalidOperationException(message));

            var log = File.ReadAllText(AppContext.BaseDirectory + "Log Files\\Log-" + DateTime.Today.ToString("dd-MM-yyyy") + ".txt");
            Assert.Contains("System.InvalidOperationException: " + message, log);
        }
    }
}
