/*
 * In portrait only, stretches this RectTransform's height once in Awake by the screen's
 * height-to-width ratio; on a 1080x1920 screen, a 400x300 size becomes 400x533.3.
 */
using UnityEngine;

namespace Landano.LegalRequirements.Popup.UI
{
	public class AspectRatioHeightScaler : MonoBehaviour
	{
		private void Awake()
		{
			if (IsEqualToScreenOrientation())
			{
				RectTransform rt = transform as RectTransform;
				var size = rt.sizeDelta;
				float difference = Screen.height / (float)Screen.width;
				size = Vector3.Scale(size, new Vector3(1f, difference, 1f));
				rt.sizeDelta = size;
			}
		}

		private static bool IsEqualToScreenOrientation()
		{
			bool isEqual = false;
			float width = Screen.width;
			float height = Screen.height;
			isEqual = height > width;
			return isEqual;
		}
	}
}
