using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
	/// <summary>
	/// The app's default BelnoTra style.
	/// </summary>
	[ResourcePath("BelnoTra/BUIStyle")]
	public class BUIStyle : ScriptableSingleton<BUIStyle>
	{
		[SerializeField]
		private BUIStyleResource m_Style;

		public BUIStyleResource Style
		{
			get
			{
				return m_Style;
			}
		}
	}
}
