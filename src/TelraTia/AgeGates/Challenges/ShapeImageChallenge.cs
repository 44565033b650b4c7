/*
 * Shape challenge variant that can show an image, optionally masked, and that uses its own
 * localization keys. The base constructor runs first; it calls the empty SetupUI override here and
 * collects buttons before this constructor body has read its parameters. The constructor then
 * applies the image layout, collects the buttons again and calls Reset to pick the first question.
 * Parameters come from an optional dictionary, and any missing key leaves the inherited or default
 * value in place.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra.Styles;

namespace TelraTia.AgeGates.Challenges
{
	public class ShapeImageChallenge : ShapeChallenge
	{
		public class Keys
		{
			public const string IMAGE_SHAPE_GATE = "IMAGE_SHAPE_GATE";
			public const string MASK_SHAPE_GATE = "MASK_SHAPE_GATE";
			public const string MESSAGE_DISPLAY_DELAY_DURATION = "MESSAGE_DISPLAY_DELAY_DURATION";	
		}

		public const string NAME = "SHAPE_IMAGE";
		
		private const string SHADER_MAIN_TEX = "_MainTex";
		private const string SHADER_MASK_TEX = "_SrcTex";
		
		private Texture2D m_Image;
		private Texture2D m_Mask;
		
		public ShapeImageChallenge( AgeGateViewUI ui, Dictionary<string, object> challengeParameters = null ) : base( ui )
		{
			m_TopTitle = GetLocalizedString( LocalizationKeys.SHAPE_TOP_TITLE_KEY );
			m_MiddleTitle = GetLocalizedString( LocalizationKeys.SHAPE_MIDDLE_TITLE_KEY );

			if (challengeParameters != null)
			{
				if (challengeParameters.ContainsKey(Keys.IMAGE_SHAPE_GATE))
				{
					// The as cast yields null for a value of another type, and with no image the
					// app image is not shown.
					m_Image = challengeParameters[Keys.IMAGE_SHAPE_GATE] as Texture2D;
				}
				if (challengeParameters.ContainsKey(Keys.MASK_SHAPE_GATE))
				{
					m_Mask = challengeParameters[Keys.MASK_SHAPE_GATE] as Texture2D;
				}
				if (challengeParameters.ContainsKey(Keys.MESSAGE_DISPLAY_DELAY_DURATION))
				{
					// Unboxing with (float) needs a boxed float; a boxed double or int throws
					// InvalidCastException.
					m_MessageDisplayDelayDuration = (float) challengeParameters[Keys.MESSAGE_DISPLAY_DELAY_DURATION];
				}
			}
			SetupImageUI( ui );
			
			// SetupImageUI has now turned the shape keypad on, and SetupButtons keeps only active
			// buttons. Clearing first drops the list from the base constructor's pass, so no
			// button is added twice.
			m_ShapeButtons.Clear();
			SetupButtons( ui );
			Reset();
		}
		
		protected override void SetupUI( AgeGateViewUI ui )
		{
			// Don't execute base since we want different settings
		}

		/// <summary>
		/// Same body as the base method, but here LocalizationKeys means this class's nested keys,
		/// giving "AGEGATE_SHAPE_{0}_2".
		/// </summary>
		protected override void SetLocalizedShapeQuestion( string colorShape )
		{
			m_Title = GetLocalizedString( string.Format( LocalizationKeys.SHAPE_TITLE_KEY, colorShape ) );
		}

		private void SetupImageUI( AgeGateViewUI ui )
		{
			SetupUICommon(ui);
			ui.TitleBackground.enabled = false;

			if ( m_Image != null )
			{
				ui.AppImage.material.SetTexture( SHADER_MAIN_TEX, m_Image );
				if (m_Mask != null)
				{
					ui.AppImage.material.SetTexture( SHADER_MASK_TEX, m_Mask );
				}
				ui.AppImage.gameObject.SetActive( true );
			}

			ui.TopSectionBackground.enabled = false;
			
			// The material is copied before SetColor, so the tint changes this instance and not
			// the shared material asset; the keypad background below follows the same pattern.
			ui.BackgroundGrayscaleImage.material = UnityEngine.Object.Instantiate( ui.BackgroundGrayscaleImage.material );
			ui.BackgroundGrayscaleImage.material.SetColor( "_GrayscaleBaseColor", new Color( 1f, 1f, 1f ) );
			
			ui.KeypadBackground.enabled = true;
			ui.KeypadBackground.material = UnityEngine.Object.Instantiate( ui.KeypadBackground.material );
			ui.KeypadBackground.material.SetColor( "_GrayscaleBaseColor", BUIStyle.Instance.Style.GrayscaleColors.BaseColor );

			ui.Labels.TitleText.fontStyle = FontStyle.Bold;
			ui.LeavingAppDisclaimerText.color = ui.Labels.TopTitleText.color;
			ui.ShowLeavingAppDisclaimer = true;
			ui.RightTextVerticalLayout.childAlignment = TextAnchor.MiddleCenter;
			ui.CloseButtonGraphic.anchoredPosition = new Vector2(-25, -25);
		}
		
		private static class LocalizationKeys
		{
			public const string SHAPE_TOP_TITLE_KEY = "AGEGATE_SHAPE_TITLE";
			public const string SHAPE_MIDDLE_TITLE_KEY = "AGEGATE_SHAPE_TITLE_2";
			public const string SHAPE_TITLE_KEY = "AGEGATE_SHAPE_{0}_2";
		}
	}
}
