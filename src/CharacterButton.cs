using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Selectable portrait button displayed in the character selection scene.
/// </summary>
public class CharacterButton : UIButton
{
	protected const string UNLOCK_SPRITE_NAME_SUFFIX = "_ON";
	protected const string UNLOCK_SPRITE_PRESSED_NAME_SUFFIX = "_PRESS";
	protected const string LOCK_SPRITE_NAME_SUFFIX = "_OFF";
	/// <summary>
	/// Locked portraits use the same sprite for up and pressed, so a locked button shows no press
	/// change on the portrait.
	/// </summary>
	protected const string LOCK_SPRITE_PRESSED_NAME_SUFFIX = "_OFF";

	#region Protected properties

	[SerializeField]
	protected GameEnums.eBotType m_BotType;
	public GameEnums.eBotType BotType
	{
		get { return m_BotType; }
	}

	public string BotName { get; private set; }

	[SerializeField]
	protected LandanoSprite m_CharacterPortraitSprite;

	[SerializeField]
	protected UIPanel m_UIPanel;
	public UIPanel UIPanel
	{
		get { return m_UIPanel; }
	}

	[SerializeField]
	protected GlowHint m_GlowHint;
	public GlowHint GlowHint
	{
		get { return m_GlowHint; }
	}

	[SerializeField]
	protected LandanoSprite m_LockedButton;

	[SerializeField]
	protected string m_LockedButtonUpState;

	[SerializeField]
	protected string m_LockedButtonDownState;

	public bool IsLocked
	{
		// The store is queried on every read with the enum name as the item id, so a purchase only
		// shows after SetCharacterPortrait runs again.
		get { return !RescueBots.Utilities.StoreUtilities.IsItemPurchased(m_BotType.ToString()); }
	}

	/// <summary>
	/// If this button is in the FUTX, once it disables for the FUTX, these shouldn't re-enable
	/// </summary>
	private bool m_IsInFTUX = false;

	#endregion

	protected override void Awake()
	{
		base.Awake();
		// BotName is set only here, so SetCharacterPortrait and DisableForFTUX must not run before
		// Awake.
		BotName = m_BotType.ToString().EnumToAssetName();
	}

	/// <summary>
	/// Sets the default button sprite name.
	/// </summary>
	public virtual void SetCharacterPortrait()
	{
		string spriteBaseName;
		string spritePressedBaseName;
		if (IsLocked)
		{
			spriteBaseName = BotName + LOCK_SPRITE_NAME_SUFFIX;
			spritePressedBaseName = BotName + LOCK_SPRITE_PRESSED_NAME_SUFFIX;
		}
		else
		{
			spriteBaseName = BotName + UNLOCK_SPRITE_NAME_SUFFIX;
			spritePressedBaseName = BotName + UNLOCK_SPRITE_PRESSED_NAME_SUFFIX;

			// The lock overlay is only ever hidden here and is never reshown by this method.
			m_LockedButton.gameObject.SetActive(false);
		}

		m_CharacterPortraitSprite.SwitchSprite(spriteBaseName);
		// The base button swaps between these names on press and release.
		m_ButtonUpSpriteName = spriteBaseName;
		m_ButtonDownSpriteName = spritePressedBaseName;
	}

	/// <summary>
	/// Button handler for <see cref="OnButtonDown"/>.
	/// </summary>
	public override bool OnButtonDown()
	{
		m_LockedButton.SwitchSprite(m_LockedButtonDownState);
		return base.OnButtonDown();
	}

	/// <summary>
	/// Button handler for <see cref="OnButtonUp"/>.
	/// </summary>
	public override void OnButtonUp()
	{
		m_LockedButton.SwitchSprite(m_LockedButtonUpState);
		base.OnButtonUp();
	}

	public void SetSelected(bool isSelected)
	{
		if (isSelected)
		{
			// Selection always uses the unlocked sprite names, with the pressed art marking the
			// selected state.
			m_ButtonUpSpriteName = m_BotType.ToString().EnumToAssetName() + UNLOCK_SPRITE_PRESSED_NAME_SUFFIX;
		}
		else
		{
			m_ButtonUpSpriteName = m_BotType.ToString().EnumToAssetName() + UNLOCK_SPRITE_NAME_SUFFIX;
		}
		m_CharacterPortraitSprite.SwitchSprite(m_ButtonUpSpriteName);
	}

    /// <summary>
    /// Sets the enabled property of this button
    /// </summary>
    public override void SetEnabled(bool isEnabled)
    {
        //if it's not in the FTUX then we are set
        if (!m_IsInFTUX)
        {
            // Once m_IsInFTUX is set, every call is ignored, including calls that enable the
            // button.
            base.SetEnabled(isEnabled);
        }
    }

    public void DisableForFTUX()
    {
        //set enabled false so that this will not react to touches
        SetEnabled(false);

        //put the all locked items always in the locked state
        m_CharacterPortraitSprite.SwitchSprite(BotName + LOCK_SPRITE_NAME_SUFFIX);
        m_LockedButton.gameObject.SetActive(false);

        //hide this all together to that the shadow does not appear wrong for our FTUX
        gameObject.SetActive(false);

        // This flag must be set last. If it were set before the SetEnabled(false) above, that call
        // would be ignored.
        m_IsInFTUX = true;
    }
}
