using System;
using socketplugin;

public static class GlobalOnlineFunction
{
    /// <summary>
    /// Points the session at the game's server, named by the settings GAME_SERVER_HOST (default
    /// localhost) and GAME_SERVER_PORT (default 7700), then calls back.
    /// </summary>
    public static void callIPPort(Action onDone)
    {
        string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        int port;
        ShareNetWork.session.hostname = string.IsNullOrEmpty(host) ? "localhost" : host;
        ShareNetWork.session.port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 7700;
        onDone();
    }

    /// <summary>
    /// Answers 1 (up): the server has no status call, and an unreachable server shows when the
    /// client connects.
    /// </summary>
    public static void requestServerStatus(Action<int> onStatus)
    {
        onStatus(1);
    }
}
