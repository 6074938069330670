/*
 * Gives the game one entry point for dialogs. Native Android dialogs go through AndroidUI once
 * their inputs pass checks. The parental gate is built in Unity from a prefab, and rate-us
 * requests go to LovingTheGame. When a check fails, the method logs an error and returns without
 * showing anything or calling the handler.
 */
using System;
using BrivaRex.UI.RateUs;
using BrivaRex.UI.Parentalgate;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.UI
{
    public class UIManager
    {
        private AndroidUI ui = new AndroidUI();
        
        public UIManager ()
        {
        }
        
        public void showDialog (string title, string message, string[] buttons, Action<string> handler = null)
        {
            if (buttons.Length == 0) {
                Debug.LogError ("Alert requires at least 1 button");
                return;
            }
            // The native side receives title, message, then the buttons. Example: two buttons give
            // the four-element array [title, message, b0, b1].
            string[] strings = new string[buttons.Length + 2];
            strings [0] = title;
            strings [1] = message;
            Array.Copy (buttons, 0, strings, 2, buttons.Length);
            
            ui.showDialog (strings, handler);
        }

        public void ShowRateUsDialog (Action<bool> handler, bool requestNative = false)
        {
            // This only stores the handler and shows nothing. LovingTheGame.Instance stays null
            // until its Init runs, so calling this earlier throws.
            LovingTheGame.Instance.SetHandler (handler);
        }
        
        public void showParentalDialog (int num1, int num2, Action<bool> handler)
        {
            // Example: 6 and 7 give the question "6 x 7" and the answer "42". The answer's length
            // sets how many presses happen before the gate checks them.
            ParentalGate gate = UnityEngine.Object.Instantiate (PluginManager.Instance.parentalGatePrefab).GetComponent<ParentalGate> ();
            gate.question = num1 + " x " + num2;
            gate.answer = (num1 * num2).ToString ();
            gate.handler = handler;
        }
        
        public void showConsentDialog (string serviceUrl, string privacyUrl, Action<string> handler = null)
        {
            // IsNullOrEmpty rejects both null and "", and each check logs its own error.
            if (String.IsNullOrEmpty (serviceUrl)) {
                Debug.LogError ("Consent alert requires a service url string!");
                return;
            }
            if (String.IsNullOrEmpty (privacyUrl)) {
                Debug.LogError ("Consent alert requires a privacy url string!");
                return;
            }
            
            ui.showConsentDialog (serviceUrl, privacyUrl, handler);
        }
        
        public void showConsentUpdateDialog (string url, string status, Action<string> handler = null)
        {
            if (String.IsNullOrEmpty (url)) {
                Debug.LogError ("Consent alert requires a url string!");
                return;
            }
            if (String.IsNullOrEmpty (status)) {
                Debug.LogError ("Consent alert requires a status string!");
                return;
            }
            
            ui.showConsentUpdateDialog (url, status, handler);
        }
    }
}
