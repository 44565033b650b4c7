/*
 * Keypad built on SubjectObserver that watches an array of UIButtons. The buttons are added to
 * m_SubjectsList while the component is enabled and removed when it is disabled. Each ButtonFire
 * notification becomes a ButtonReleased call carrying the button's ID as text. Setting
 * IsInteractable pushes the flag to every button, while the OK and reset callbacks and their
 * enable flags are only stored here.
 */
using System;
using UnityEngine;
using TelraTia.AgeGates.UI;

namespace TelraTia.AgeGates.Legacy.UI
{
	public class LegacyAgeGateKeypad : SubjectObserver, IAgeGateKeypad
	{
		[SerializeField]
		private UIButton[] m_Buttons = null;

		private Action<string, string> m_ButtonReleased = null;

		private bool m_IsInteractable = false;

		public Action<string, string> ButtonReleased
		{
			get { return m_ButtonReleased; }
			set { m_ButtonReleased = value; }
		}

		public bool IsInteractable
		{
			get { return m_IsInteractable; }
			set { SetInteractable( value ); }
		}

		public UIButton[] Buttons
		{
			get { return m_Buttons; }
			set { SetButtons( value ); }
		}

		public Action OKButtonReleased { get; set; }

		public Action ResetInputButtonReleased { get; set; }
		
		public bool EnableResetInputButton { get; set; }

		public bool EnableOkButton { get; set; }


		private void OnEnable()
		{
			RegisterObservers();
		}

		private void OnDisable()
		{
			UnregisterObservers();
		}

		private void Update()
		{
			UpdateEditorInput();
		}

		public override void OnNotify( ISubject subject, object args )
		{
			base.OnNotify( subject, args );
			UIButton button = subject as UIButton;
			// Only the fire state counts as a press; down and up notifications are ignored.
			if ( button != null && ( ButtonComponent.ButtonState )args == ButtonComponent.ButtonState.ButtonFire )
			{
				OnButtonReleased( button );
			}
		}

		private void OnButtonReleased( UIButton button )
		{
			if ( button != null )
			{
				string input = button.m_UIButtonID.ToString();
				if ( m_ButtonReleased != null )
				{
					// The ID's ToString is the key value sent to the listener, and the second
					// argument is always null.
					m_ButtonReleased( input, null );
				}
			}
		}

		/// <summary>
		/// Simulates a full tap by running the down, up and fire steps in order; an out-of-range
		/// index or empty slot does nothing.
		/// </summary>
		private void PressButton( int buttonId )
		{
			if ( m_Buttons != null && buttonId >= 0 && buttonId < m_Buttons.Length )
			{
				var button = m_Buttons[buttonId];
				if ( button != null )
				{
					button.OnButtonDown();
					button.OnButtonUp();
					button.OnButtonFire();
				}
			}
		}

		private void RegisterObservers()
		{
			if ( m_Buttons != null )
			{
				for ( int i = 0; i < m_Buttons.Length; ++i )
				{
					var button = m_Buttons[i];
					if ( button != null )
					{
						m_SubjectsList.Add( button );
					}
				}
			}
		}

		private void SetButtons( UIButton[] buttons )
		{
			// The old buttons are unregistered before the swap, so they stop reporting; the new
			// ones are then registered.
			UnregisterObservers();
			m_Buttons = buttons;
			RegisterObservers();
		}

		private void SetInteractable( bool isInteractable )
		{
			m_IsInteractable = isInteractable;
			if ( m_Buttons != null )
			{
				for ( int i = 0; i < m_Buttons.Length; ++i )
				{
					var button = m_Buttons[i];
					if ( button != null )
					{
						button.SetEnabled( m_IsInteractable );
					}
				}
			}
		}

		private void UnregisterObservers()
		{
			if ( m_Buttons != null )
			{
				for ( int i = 0; i < m_Buttons.Length; ++i )
				{
					var button = m_Buttons[i];
					if ( button != null )
					{
						m_SubjectsList.Remove( button );
					}
				}
			}
		}
        
		private void UpdateEditorInput()
		{
            
		}
	}
}
