/*
 * Builds a hidden full-screen panel under the scene object named "Canvas" at Awake. A black strip
 * at its top holds a close button. OpenWebView shows the panel. The button only sets a flag, and
 * the next Update hides the panel and raises webViewClosed with true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.WebView
{
	public class WebViewUI : MonoBehaviour
	{		
		public delegate void WebViewClosed( bool status );

		public event WebViewClosed webViewClosed;

		public int stripHeight;

		Canvas canvas;
		public GameObject webPanel;
		GameObject buttonStrip;	//GameObject at the top of the web panel, holding the close button
		GameObject closeButton;
		GameObject closeButtonText;

		/// <summary>
		/// Set by CloseWebView and consumed once in Update, so the hiding and the event happen in
		/// the frame loop rather than inside the click callback.
		/// </summary>
		bool webViewClose;

		private void Awake()
		{
			CreatePanel();
		}

		private void Update()
		{
			if ( webViewClose )
				{
				webPanel.SetActive( false );
				webViewClose = false;

				if ( webViewClosed != null )
				{
					webViewClosed( true );
					return;
				}
			}
		}
		public void CreatePanel()
		{
			// Needs an object named "Canvas" with a Canvas component at Awake; otherwise Find
			// returns null and this line throws.
			canvas = GameObject.Find( "Canvas" ).GetComponent<Canvas>();
			webPanel = new GameObject( "WebPanel" );
			Image i = webPanel.AddComponent<Image>();
			i.color = new Color( 0, 243, 255, 255 );

			webPanel.transform.parent = canvas.transform;

			RectTransform rectTransform = webPanel.GetComponent<RectTransform>();
			// Anchors span 0 to 1 and both offsets are zero, so the panel stretches to fill the
			// canvas; the offsets override the sizeDelta set just before.
			rectTransform.anchorMax = new Vector2( 1, 1 );
			rectTransform.anchorMin = new Vector2( 0, 0 );
			rectTransform.anchoredPosition = new Vector2( 0, 0 );
			rectTransform.sizeDelta = new Vector2( Screen.width, Screen.height );
			rectTransform.offsetMin = new Vector2( 0, 0 );
			rectTransform.offsetMax = new Vector2( 0, 0 );

			webPanel.SetActive( false );
			CreateButtonStrip();
			CreateCloseButton();
		}

		void CreateButtonStrip()
		{
			buttonStrip = new GameObject( "ButtonStrip" );

			buttonStrip.transform.parent = webPanel.transform;

			Image i = buttonStrip.AddComponent<Image>();
			i.color = Color.black;

			RectTransform rectTransform = buttonStrip.GetComponent<RectTransform>();
			rectTransform.anchorMax = new Vector2( 1, 1 );
			// Anchored across the top edge with its pivot at top centre; offsetMin y of -50 makes
			// the strip 50 units tall.
			rectTransform.anchorMin = new Vector2( 0, 1 );

			rectTransform.anchoredPosition = new Vector2( 0, 0 );
			rectTransform.pivot = new Vector2( 0.5f, 1 );

			rectTransform.offsetMin = new Vector2( 0, -50 );
			rectTransform.offsetMax = new Vector2( 0, 0 );

			webPanel.SetActive( false );
		}

		void CreateCloseButton()
		{
			closeButton = new GameObject( "CloseButton" );

			closeButton.transform.parent = buttonStrip.transform;

			Image i = closeButton.AddComponent<Image>();
			i.sprite = null;

			Button c = closeButton.AddComponent<Button>();
			// The click goes through CloseWebView, so closing always waits for the next Update.
			c.onClick.AddListener( delegate {
				CloseWebView(); }

			);

			RectTransform rectTransform = closeButton.GetComponent<RectTransform>();
			// Anchor and pivot at (0,1) pin the button to the strip's top-left corner.
			rectTransform.anchorMax = new Vector2( 0, 1 );
			rectTransform.anchorMin = new Vector2( 0, 1 );

			rectTransform.anchoredPosition = new Vector2( 0, 0 );
			rectTransform.pivot = new Vector2( 0, 1 );
		}

		public void OpenWebView()
		{
			webPanel.SetActive( true );
		}

		public void CloseWebView()
		{
			webViewClose = true;
		}
	}
}
