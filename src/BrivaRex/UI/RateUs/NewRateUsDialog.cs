/*
 * Shows a star-rating dialog. It scales in with an elastic curve and keeps the OK button disabled
 * until a star is clicked. Clicking a star highlights every star up to it and enables OK with the
 * captured colour at full alpha. RateNow and Later hide the dialog rather than destroy it. Later
 * reports false, and RateNow reports true only for a high enough star. handler is assigned by
 * LovingTheGame right after Instantiate, before Start runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.UI.RateUs
{
	public class NewRateUsDialog : MonoBehaviour
	{
		private Button okButton;
		public Action<bool> handler;
		public Transform rateUsDialog;
		public Transform okButtonTransform;
		public List<Button> stars;
		public Sprite selectedStarImage, unSelectedStarImage;
		int selectedStar;

		private static NewRateUsDialog instance;
		public static NewRateUsDialog Instance {
			get {
				return instance;
			}

		}

		void Start ()
		{
			if (instance == null) {
				instance = this;
			}
			var color = okButtonTransform.GetComponent<Image> ().color;
			okButton = okButtonTransform.GetComponent<Button> ();
			okButton.enabled = false;
			StartCoroutine (EntryAnimation ());
			SetRatingStars (color);
		}

		IEnumerator EntryAnimation ()
		{
			float startScale = 0.5f;
			float endScale = 1f;
			float progress = 0f;

			// progress rises by 0.02 per frame, which is roughly fifty frames. Clamp01 pins it to
			// exactly 1, so the equality check ends the loop after the final scale is applied.
			while (true) {
				Vector3 newScale = Vector3.one * EaseOutElastic (startScale, endScale, progress);
				rateUsDialog.localScale = newScale;
				if (progress == 1f) {
					break;
				}
				progress = Mathf.Clamp01 (progress + 0.02f);
				yield return null;
			}
		}

		public void Later ()
		{
			DisableDialog ();
			handler (false);
			PluginManager.Instance.analytics.LogEvent ("Rate_Us", "feedback", "Later");
		}

		public void RateNow ()
		{
			DisableDialog ();
			// selectedStar is a zero-based index, so only the third star or higher reports true.
			// Picking the first or second star calls no handler at all.
			if(selectedStar > 1) {
				handler (true);
			}
			PluginManager.Instance.analytics.LogEvent ("Rate_Us", "feedback", "Rate Now");
		}


		/// <summary>
		/// Returns start at value 0 and start+end at value 1, and overshoots in between. Example
		/// with 0.5 to 1 at value 0.1: the delta is 0.5, a is 0.5 and s is 0.075. The sine argument
		/// is 0.025·2π/0.3, about 0.524, whose sine is 0.5. That gives 0.5·0.5·0.5 + 1 = 1.125.
		/// </summary>
		public static float EaseOutElastic (float start, float end, float value)
		{
			end -= start;
			float d = 1f;
			float p = d * 0.3f;
			float s = 0f;
			float a = 0f;
				
			if (value == 0f)
				return start;
				
			if ((value /= d) == 1f)
				return start + end;
				
			// a starts at 0, so this branch is taken: the amplitude becomes the delta and the
			// phase shift becomes p/4.
			if (a == 0f || a < Mathf.Abs (end)) {
				s = end;
				a = end;
				s = p * 0.25f;
			} else
				s = p / (2f * Mathf.PI) * Mathf.Asin (end / a);
								
			return (a * Mathf.Pow (2f, -10f * value) * Mathf.Sin ((value * d - s) * (2f * Mathf.PI) / p) + end + start);
		}

		public void SetButtonText (string ok, string later)
		{
			var textComponent = GetComponentsInChildren<Text> ();
			textComponent [0].text = ok;
			textComponent [1].text = later;
		}
		public void SetRatingStars (Color color)
		{
			foreach (var star in stars) {
				star.onClick.AddListener (() => {
					// IndexOf finds the clicked button's position, which the loop below uses to
					// split selected from unselected sprites.
					selectedStar = stars.IndexOf (star);
					color.a = 1f;
					okButton.enabled = true;
					okButton.image.color = color;
					for (int i = 0; i < stars.Count; i++) {
						if (i <= selectedStar) {
							stars [i].image.sprite = selectedStarImage;
						} else {
							stars [i].image.sprite = unSelectedStarImage;
						}
					}
				});
			}

		}

		public void DisableDialog ()
		{
			// Only deactivates the dialog. The object stays in the scene, kept across loads by
			// LovingTheGame.
			gameObject.SetActive (false);
		}
	}
}
