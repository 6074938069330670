// Stand-in for the publisher's cross-promotion service (not the service): its feed server can't
// be had, so the more-apps thumbnail is a blank placeholder under the given canvas.
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.MoreApps
{
	public class MoreAppsThumb
	{
		public void DisplayMoreAppsThumb(Canvas canvas, int sceneIndex)
		{
			var thumb = new GameObject("MoreAppsThumb_" + sceneIndex);
			thumb.AddComponent<Image>().sprite = new Sprite("MoreAppsThumb", 1, 1);
			thumb.transform.SetParent(canvas.transform);
		}
	}
}
