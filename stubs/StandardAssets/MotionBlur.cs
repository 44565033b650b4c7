// Stand-in for Unity Standard Assets' MotionBlur image effect: keeps its settings; there is no image to blur.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : MonoBehaviour
	{
		public float blurAmount;
	}
}
