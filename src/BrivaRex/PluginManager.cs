using System.IO;
using UnityEngine;
using BrivaRex.Analytics;
using BrivaRex.Localization;
using BrivaRex.MoreApps;
using BrivaRex.UI;
using BrivaRex.UI.RateUs;

namespace BrivaRex
{
	/// <summary>
	/// The publisher's services in one object kept across scenes: UI dialogs, analytics,
	/// localization and the more-apps thumbnail. It starts the LovingTheGame beside it.
	/// </summary>
	public class PluginManager : MonoBehaviour
	{
		public static PluginManager Instance { get; private set; }

		public UIManager ui;
		public AnalyticsManager analytics;
		public LocalizationManager localization;
		public MoreAppsThumb moreAppsThumb;
		public GameObject parentalGatePrefab;

		void Awake ()
		{
			if (Instance) {
				Destroy (gameObject);
				return;
			}
			Instance = this;
			DontDestroyOnLoad (gameObject);
			ui = new UIManager ();
			analytics = new AnalyticsManager ();
			localization = new LocalizationManager (File.ReadAllText (Path.Combine (Application.streamingAssetsPath, BrivaRexConfig.LOCALIZATION_FILE + ".json")));
			moreAppsThumb = new MoreAppsThumb ();
		}

		void Start ()
		{
			GetComponent<LovingTheGame> ().Init ();
		}

		void Update ()
		{
			if (GameManager.Instance)
				GetComponent<LovingTheGame> ().UpdateTimer ();
		}

		public static void Log (string message)
		{
			Debug.Log (message);
		}
	}
}
