/*
 * Extends the arm animation by picking one of three hook sprites, and the matching cord anchor for
 * the blade-hook context, from the animation ratio.
 */
using UnityEngine;

public class HookArmController : ArmController
{
	#region Properties

	protected const string FIRST_HOOK_SPRITE_NAME = "hook01";
	protected const string SECOND_HOOK_SPRITE_NAME = "Hook02";
	protected const string THIRD_HOOK_SPRITE_NAME = "Hook03";

	[SerializeField]
	protected LandanoSprite m_HookSprite;

	[SerializeField]
	protected BladeHookContext m_BladeHookContext;

	[SerializeField]
	protected GameObject m_HookCordAnchor1;

	[SerializeField]
	protected GameObject m_HookCordAnchor2;

	[SerializeField]
	protected GameObject m_HookCordAnchor3;

	#endregion

	#region Methods

	public override void UpdateAnimation(float ratio)
	{
		base.UpdateAnimation(ratio);

		// Bands include their upper bound: ratio 0.3 gives hook01 and anchor 1, 0.5 gives Hook02
		// and anchor 2, 0.9 gives Hook03 and anchor 3. The sprite is looked up by name on every
		// call.
		if(ratio <= 0.3636f)
		{ 
			m_HookSprite.SpriteId = m_HookSprite.GetSpriteIdFromName(FIRST_HOOK_SPRITE_NAME);
			m_BladeHookContext.HookCordAnchor = m_HookCordAnchor1;		
		}
		else if(ratio <= 0.7636f)
		{
			m_HookSprite.SpriteId = m_HookSprite.GetSpriteIdFromName(SECOND_HOOK_SPRITE_NAME);
			m_BladeHookContext.HookCordAnchor = m_HookCordAnchor2;		
		}
		else
		{
			m_HookSprite.SpriteId = m_HookSprite.GetSpriteIdFromName(THIRD_HOOK_SPRITE_NAME);
			m_BladeHookContext.HookCordAnchor = m_HookCordAnchor3;		
		}
	}

	#endregion
}
