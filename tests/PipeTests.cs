using nordeTia.DynamikLight.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace DynamikLight.Tests
{
    public class PipeTests
    {
        [Fact]
        public async Task SecondStartReachesTheFirstThroughThePipe()
        {
            var received = new TaskCompletionSource<string>();
            // The first instance listens as App.OnStartup does.
            new Thread(() => Pipe.WaitData(x => received.TrySetResult(x))) { IsBackground = true }.Start();

            var error = Record.Exception(() => Pipe.SendData("ActiveMainWindow"));

            // Waiting for the pipe to drain exists on Windows only; elsewhere it fails after the message is written.
            Assert.True(error == null || error is PlatformNotSupportedException, error?.ToString());
            Assert.Equal("ActiveMainWindow", await received.Task.WaitAsync(TimeSpan.FromSeconds(5)));
        }
    }
}
