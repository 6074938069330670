/*
 * Runs a typed-answer gate. Each button press appends its name to typed, and the result shows in
 * the registered answer Text. When typed reaches the answer's length, a coroutine waits one
 * second, compares the two strings, reports pass or fail to handler, destroys the gate and logs
 * the result. Exit reports false instead. handler and answer must be set before any press, as
 * UIManager.showParentalDialog does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using BrivaRex.UI.Parentalgate;

namespace BrivaRex.UI.Parentalgate
{
	public class ParentalGate : MonoBehaviour
	{
		private Text answerText, questionText;
		
		public string answer;
		public string question;

		string typed = string.Empty;
		
		internal Action<bool> handler;
		
		public Text message;

		public void SetAnswerText (Text text)
		{
			answerText = text;
			UpdateText ();
		}
		
		public void SetQuestionText (Text text)
		{
			questionText = text;
			questionText.text = question;
		}
		
		private void UpdateText ()
		{
			if (answerText) {
				answerText.text = typed;
			}
		}
		
		public void ButtonPressed (string num)
		{
			// Presses are ignored once the answer is full. This stops a press during the
			// one-second wait from starting a second check. Example: with answer "42" and typed
			// "4", pressing "2" starts the check, and later presses return here.
			if (typed.Length >= answer.Length) {
				return;
			}
			typed += num;
			UpdateText ();
			if (typed.Length >= answer.Length) {
				StartCoroutine (DelayedHandle ());
			}
		}
		
		private IEnumerator DelayedHandle ()
		{
			yield return new WaitForSeconds (1f);
			bool pass = typed == answer;
			handler(pass);
			// Destroy takes effect at the end of the frame, so the analytics call below still
			// runs.
			Destroy (gameObject);
			PluginManager.Instance.analytics.LogEvent ("Parental_Gate", "Feedback", pass ? "Pass" : "Fail");
		}
		
		public void Exit ()
		{
			handler(false);
			Destroy (gameObject);
			PluginManager.Instance.analytics.LogEvent ("Parental_Gate", "Feedback", "Canceled");
		}

		public void SetMessageText(string msg)
		{
			message.text = msg;
		}
	}

}
