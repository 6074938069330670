using SimpleJSON;

namespace BrivaRex.Localization
{
	/// <summary>
	/// Texts by key from the localization file (BrivaRexConfig.LOCALIZATION_FILE).
	/// </summary>
	public class LocalizationManager
	{
		JSONNode texts;

		public LocalizationManager (string json)
		{
			texts = JSON.Parse (json);
		}

		/// <summary>
		/// The text the file holds for key, else fallback.
		/// </summary>
		public string GetText (string key, string fallback)
		{
			string text = texts [key].Value;
			return text == string.Empty ? fallback : text;
		}
	}
}
