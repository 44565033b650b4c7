/*
 * Age-gate challenge that asks the user to tap the button showing a named colour and shape. The
 * constructor configures the UI through the virtual SetupUI and collects the keypad buttons. Reset
 * then gives each button a shape texture, tint and label, picks one button as the answer and sets
 * the localized title from it. Attempt forwards to the base only once an answer exists, and
 * IsValidResponse compares the input with that stored string. SetupButtons must run before Reset,
 * because Reset returns early when no buttons have been collected.
 */
using System;
using System.Collections.Generic;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra;
using TelraTia.BelnoTra.Styles;
using TelraTia.Localizations;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.AgeGates.Challenges
{
	public class ShapeChallenge : AgeGateChallenge
	{
		public const string NAME = "SHAPE";

		private const string CIRCLE_TEXTURE_PATH  = "Sprites/Circle";
		private const string HEART_TEXTURE_PATH   = "Sprites/Heart";
		private const string SQUARE_TEXTURE_PATH  = "Sprites/Square";
		private const string TRIANGLE_TEXTURE_PATH = "Sprites/Triangle";
		private const float SHAPE_BACKGROUND_ANCHOR_MAX_Y = 0.84f;
		private const float SHAPE_BACKGROUND_ANCHOR_MIN_Y = 0.16f;

		private const int MAX_RETRIES = 1;

		private static readonly Color32 GREY_COLOR = new Color32( 153, 153, 153, 255 );

		private string m_Answer = null;

		/// <summary>
		/// Enum member counts, used as exclusive upper bounds for UnityEngine.Random.Range; casting
		/// the result back assumes members are numbered 0 to n-1, as the implicit values below are.
		/// </summary>
		private int m_AllShapesLength  = Enum.GetValues( typeof( Shapes ) ).Length;
		private int m_AllColoursLength = Enum.GetValues( typeof( Colours ) ).Length;

		protected List<BUIButton> m_ShapeButtons = new List<BUIButton>();

		public ShapeChallenge( AgeGateViewUI ui )
		{
			SetupUI( ui );
			SetupButtons( ui );
		}
		
		/// <summary>
		/// The getter always reports MAX_RETRIES, whatever the setter passes to the base property.
		/// </summary>
		public override int MaxRetryCount
		{
			get { return MAX_RETRIES; }
			set { base.MaxRetryCount = value; }
		}
		
		public override void Attempt( string value, Action<eResponse> responseCallback )
		{
			// Input is forwarded only after Reset has set an answer and when the value is
			// non-empty; otherwise the callback is never invoked.
			if ( !string.IsNullOrEmpty( m_Answer ) && !string.IsNullOrEmpty( value ) )
			{
				base.Attempt( value, responseCallback );
			}
		}
		
		public override void Reset()
		{
			if ( m_ShapeButtons.Count == 0 )
				return;

			// Pools of shapes and colours not yet shown, so that buttons after the first draw from
			// unused values.
			List<Shapes> listOfRemainingShapes = new List<Shapes> { Shapes.TRIANGLE, Shapes.SQUARE, Shapes.CIRCLE, Shapes.HEART};

			List<Colours> listOfRemainingColours = new List<Colours> { Colours.WHITE, Colours.GREY, Colours.BLACK };

			// Range with int arguments excludes the upper bound, so the index runs from 0 to
			// Count-1.
			int correctButtonIndex = UnityEngine.Random.Range( 0, m_ShapeButtons.Count );
			Colours currentColour = GenerateRandomColour();
			Shapes currentShape = GenerateRandomShape();

			for ( int i = 0; i < m_ShapeButtons.Count; ++i )
			{
				if (i == correctButtonIndex) {
					// The answer is the colour name followed by the shape name; for example, GREY
					// and HEART give "GREYHEART", the same string written as that button's label.
					m_Answer = currentColour.ToString() + currentShape.ToString();
					SetLocalizedShapeQuestion( m_Answer );
				}

				BUIButton button = m_ShapeButtons[i];

				button.Text.text = currentColour.ToString() + currentShape.ToString();
				string shapePath = GetPath(currentShape);
				Texture newTexture = Resources.Load<Texture>(shapePath);
				((BUIImage)button.targetGraphic).SetTexture(newTexture);

				// With four buttons, the four shapes are all different and the first three colours
				// differ; the fourth finds the colour pool empty and gets a random colour.
				listOfRemainingShapes.Remove(currentShape);
				listOfRemainingColours.Remove(currentColour);

				switch ( currentColour )
				{
					case Colours.BLACK:
						button.targetGraphic.color = Color.black;
						break;
					case Colours.GREY:
						button.targetGraphic.color = GREY_COLOR;
						break;
					case Colours.WHITE:
						button.targetGraphic.color = Color.white;
						break;
				}

				if (listOfRemainingShapes.Count > 0)
				{
					if (listOfRemainingColours.Count == 0)
					{
						currentColour = GenerateRandomColour();
					}
					else
					{
						currentColour = listOfRemainingColours[UnityEngine.Random.Range( 0, listOfRemainingColours.Count )];
					}

					currentShape = listOfRemainingShapes[UnityEngine.Random.Range( 0, listOfRemainingShapes.Count )];
				}
			}
		}
		
		public override bool IsValidResponse( string input )
		{
			return input == m_Answer;
		}

		/// <summary>
		/// Builds the title key from the answer, so "BLACKSQUARE" becomes
		/// AGEGATE_SHAPE_BLACKSQUARE, and stores the localized text in m_Title.
		/// </summary>
		protected virtual void SetLocalizedShapeQuestion( string colorShape )
		{
			m_Title = GetLocalizedString( string.Format( LocalizationKeys.SHAPE_TITLE_KEY, colorShape ) );
		}

		/// <summary>
		/// Appends only non-null buttons that are active in the hierarchy and never clears the
		/// list, so a second collection pass must clear it first.
		/// </summary>
		protected void SetupButtons( AgeGateViewUI ui )
		{
			var buttons = ui.Keypad.Buttons;
			for ( int i = 0; i < buttons.Count; ++i )
			{
				if ( buttons[i] != null && buttons[i].gameObject.activeInHierarchy ) 
				{
					m_ShapeButtons.Add( buttons[i] );
				}
			}
		}

		protected void SetupUICommon( AgeGateViewUI ui )
		{
			ui.ChallengePromptText.SetActive( false );
			ui.UserInputField.SetActive( false );
			ui.KeypadNumbers.SetActive( false );
			ui.KeypadShapes.SetActive( true );
			ui.InputLayout.SetActive( false );
			ui.TopSectionBackground.enabled = false;
		}

		protected virtual void SetupUI( AgeGateViewUI ui )
		{
			SetupUICommon( ui );
			ui.Background.anchorMax = new Vector2( ui.Background.anchorMax.x, SHAPE_BACKGROUND_ANCHOR_MAX_Y );
			ui.Background.anchorMin = new Vector2( ui.Background.anchorMin.x, SHAPE_BACKGROUND_ANCHOR_MIN_Y );
		}

		private Shapes GenerateRandomShape()
		{
			return ( Shapes )UnityEngine.Random.Range( 0, m_AllShapesLength );
		}
		
		private Colours GenerateRandomColour()
		{
			return ( Colours )UnityEngine.Random.Range( 0, m_AllColoursLength );
		}

		/// <summary>
		/// TRIANGLE and any unmatched value share the triangle texture.
		/// </summary>
		private string GetPath( Shapes shape )
		{
			switch (shape)
			{
				case Shapes.CIRCLE: return CIRCLE_TEXTURE_PATH;
				case Shapes.HEART: return HEART_TEXTURE_PATH;
				case Shapes.SQUARE: return SQUARE_TEXTURE_PATH;
				case Shapes.TRIANGLE:
					default:
						return TRIANGLE_TEXTURE_PATH;
			}
		}

		private enum Colours
		{
			BLACK,
			GREY,
			WHITE
		}

		private enum Shapes
		{
			TRIANGLE,
			SQUARE,
			CIRCLE,
			HEART
		}

		private static class LocalizationKeys
		{
			public const string SHAPE_TITLE_KEY = "AGEGATE_SHAPE_{0}";
		}
	}
}
