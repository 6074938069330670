namespace BrivaRex.Analytics
{
	/// <summary>
	/// Hands each event to Stub.LogEvent, the game's analytics path.
	/// </summary>
	public class AnalyticsManager
	{
		public void LogEvent (string eventName, string key, string value)
		{
			Stub.LogEvent (eventName, key, value);
		}
	}
}
