/*
 * Decides when to offer the rate prompt from a PlayerPrefs launch counter and play time. Init must
 * run first because it sets the static Instance and advances COUNT. UpdateTimer fires once
 * Time.time reaches 140 seconds on qualifying launches while nothing is held. It arms
 * LOVING_THE_GAME and calls ShowDialog, which shows the panel once per arming and never after
 * RATE_THE_APP has been stored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using BrivaRex.UI;
namespace BrivaRex.UI.RateUs
{
	public class LovingTheGame : MonoBehaviour 
	{
		private static LovingTheGame instance;
		public static LovingTheGame Instance {
			get {
				return instance;
			}

		}
		const string COUNT = "COUNT";
		const string LOVING_THE_GAME = "LOVING_THE_GAME";
		const string RATE_THE_APP = "RATE_THE_APP";
		int count = 1;
		float time;
		TimeSpan ts;
		public GameObject LovingTheGamePanel;
		GameObject go;
		static Action<bool> eb;
		public void Init()
		{
			if (instance == null) {
				instance = this;
			}
			// COUNT cycles over four launches. Reads of 1, 2 and 3 store the next value. A read of
			// 4 sets count to 0 and resets the stored value to 1. UpdateTimer therefore considers
			// the first and third launch of each cycle.
			count = PlayerPrefs.GetInt (COUNT, 1);
			PlayerPrefs.SetInt (COUNT, count + 1);
			if (count > 3) {
				count = 0;
				PlayerPrefs.SetInt (COUNT, 1);
			}
		}

		public void UpdateTimer()
		{
			time = Time.time;
			if(time >= 140)
			{
				if (count == 1 || count == 3)
				{
					if (GameManager.Instance.NothingHeld())
					{
						// Zeroing count stops later frames in the same session from firing again.
						count = 0;
						PlayerPrefs.SetString(LOVING_THE_GAME, LOVING_THE_GAME);
						ShowDialog();
					}
				}				
			}
		}

		public void ShowDialog()
		{
			if (PlayerPrefs.GetString (LOVING_THE_GAME).Equals(LOVING_THE_GAME) && !PlayerPrefs.GetString(RATE_THE_APP).Equals(RATE_THE_APP))
			{
				// Clearing the flag makes each arming show the panel only once.
				PlayerPrefs.SetString (LOVING_THE_GAME, string.Empty);
				SetLovingTheGame();
			}
		}

		void SetLovingTheGame()
		{
			go = Instantiate (LovingTheGamePanel);
			go.SetActive (true);
			string ok = PluginManager.Instance.localization.GetText ("ok","Ok");
			string later = PluginManager.Instance.localization.GetText ("later","Later");
			SetButtonText (ok, later, go);
			// The panel survives scene loads.
			DontDestroyOnLoad (go);
			// When online, this makes LovingTheGame.Instance.SetHandler store the store-opening
			// delegate, so it must run before the next line. When offline, the handler set
			// earlier, possibly null, is kept.
			ShowRateUsDialog ();
			go.GetComponent<NewRateUsDialog> ().handler = handler;
		}
		public void ShowRateUsDialog()
		{
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				PluginManager.Instance.ui.ShowRateUsDialog(delegate(bool open) {
					if (open) {
						Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.sampleapp");
						PlayerPrefs.SetString (RATE_THE_APP, RATE_THE_APP);
					}
				}, true);
			}
		}

		public void SetPlayerPrefs()
		{
			PlayerPrefs.SetString (RATE_THE_APP, RATE_THE_APP);
		}


		public void SetButtonText(string ok, string later, GameObject go)
		{
			var textComponent = go.GetComponentsInChildren<Text> ();
			// Needs at least two Text children, the first for OK and the second for Later, in
			// hierarchy order.
			textComponent [0].text = ok;
			textComponent [1].text = later;
		}
		Action<bool> handler;
		public void SetHandler(Action<bool> handler)
		{
			this.handler = handler;
		}
	}

}
