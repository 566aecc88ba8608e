using System;
using System.IO;
using AgentDestruct.Host;

// Starts the game through the host as a player would, on a prefs file of the test's own.
static class Play
{
    public static GameHost Start(string scene = "MainMenu", string prefsPath = null)
    {
        var host = new GameHost(prefsPath ?? NewPrefsPath());
        host.Start(scene);
        return host;
    }

    public static string NewPrefsPath()
    {
        return Path.Combine(Path.GetTempPath(), "agentdestruct-" + Guid.NewGuid().ToString("N") + ".prefs");
    }

    // Runs the game until the condition holds, or fails after that much simulated time.
    public static void Until(this GameHost host, Func<bool> condition, float maxSeconds = 10f)
    {
        for (float t = 0f; t < maxSeconds; t += GameHost.FrameSeconds)
        {
            if (condition()) return;
            host.Wait(GameHost.FrameSeconds);
        }
        if (!condition()) throw new Xunit.Sdk.XunitException("condition not met within " + maxSeconds + " s");
    }
}
