/*
 * An Image that also holds a serialized Texture, read through Texture and replaced by SetTexture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
	public class BUIImage : Image
	{
		[SerializeField]
		private Texture m_Texture;

		public Texture Texture
		{
			get
			{
				return m_Texture;
			}
		}

		public void SetTexture(Texture texture)
		{
			m_Texture = texture;
		}
	}
}
