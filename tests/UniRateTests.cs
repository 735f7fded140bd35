/*
 * Checks the UniRateWP interface off device: a trace listener gathers its output, and the test
 * expects fixed answers plus the device-only message for the prompt and market calls.
 */
using System.Diagnostics;
using System.IO;
using UniRateWP;
using Xunit;

public class UniRateTests
{
    [Fact]
    public void PromptCallsLogThroughDebugAndAnswerAsWritten()
    {
        StringWriter log = new StringWriter();
        TextWriterTraceListener listener = new TextWriterTraceListener(log);
        Trace.Listeners.Add(listener);
        try
        {
            Interface.ShowPrompt("t", "m", "rate", "cancel", "later");
            Interface.OpenWPMarket();
            Interface.Log("hello");
            Assert.Equal("Hello World", Interface.Test);
            Assert.Equal(UniRatePromptResult.None, Interface.PollResult());
            Assert.Equal("", Interface.GetAppName());
            Assert.Equal("", Interface.GetAppVersion());
        }
        finally { Trace.Listeners.Remove(listener); }
        // Carriage returns are dropped so lines split the same way on every platform.
        string[] lines = log.ToString().Trim().Replace("\r", "").Split('\n');
        Assert.Equal(new[] { "This method is only available on a WP8 device.", "This method is only available on a WP8 device.", "hello", "In WP" }, lines);
    }
}
