/*
 * A style asset holding a serializable grayscale color set whose base color starts as white. The
 * set is created inline, so a new asset starts with one already filled in.
 */
using System;
using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
	public class BUIStyleResource : ScriptableObject
	{
		[Serializable]
		public class GrayscaleColorSet
		{
			[SerializeField]
			private Color m_BaseColor = Color.white;

			public Color BaseColor
			{
				get
				{
					return m_BaseColor;
				}
			}
		}

		[SerializeField]
		private GrayscaleColorSet m_GrayscaleColors = new GrayscaleColorSet();

		public GrayscaleColorSet GrayscaleColors
		{
			get
			{
				return m_GrayscaleColors;
			}
		}
	}
}
