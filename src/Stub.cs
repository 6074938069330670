/// <summary>
/// Logging helpers: LogEvent ignores its input, while Log and LogError format the text with
/// string.Format and send it to the Unity console.
/// </summary>
public static class Stub
{

    public static void LogEvent(string name, params string[] parameters)
    {
    }

    public static void Log(string logText, params object[] parameters)
    {
        UnityEngine.Debug.Log(string.Format(logText, parameters));
    }

    public static void LogError(string logText, params object[] parameters)
    {
        UnityEngine.Debug.LogError(string.Format(logText, parameters));
    }
}
