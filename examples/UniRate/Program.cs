// A short example of the rating-prompt plug-in: its Debug output goes to the console.
using System;
using System.Diagnostics;
using UniRateWP;

static class Program
{
    static void Main()
    {
        Trace.Listeners.Add(new ConsoleTraceListener());
        Interface.ShowPrompt("Rate this game", "Enjoying it?", "Rate", "No, thanks", "Later");
        Console.WriteLine("PollResult: " + Interface.PollResult());
        Console.WriteLine("GetAppName: \"" + Interface.GetAppName() + "\"");
        Console.WriteLine("GetAppVersion: \"" + Interface.GetAppVersion() + "\"");
        Console.WriteLine("Test: " + Interface.Test);
        Interface.OpenWPMarket();
    }
}
