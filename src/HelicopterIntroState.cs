/*
 * Entry state of the helicopter. It snaps the helicopter to the start anchor, gives the GOTO state
 * an automatic flight to the target anchor, finishes at once, and starts the looping rotor and
 * wind sounds.
 */
using UnityEngine;

public class HelicopterIntroState : HelicopterState {

    [SerializeField]
    protected Transform m_InitAnchor;
    [SerializeField]
	protected Transform m_TargetAnchor;

	public override void OnBegin()
    {
		base.OnBegin();
		// Only x and y come from the anchors, and the helicopter keeps its own z, here and in the
		// target below.
		m_HelicopterContext.transform.position = new Vector3(m_InitAnchor.position.x, m_InitAnchor.position.y, m_HelicopterContext.transform.position.z);
		HelicopterGoToState goTo = m_HelicopterContext.GetState(eHelicopterStateId.GOTO_STATE) as HelicopterGoToState;
        goTo.IsAutomatic = true;
		goTo.Target = new Vector3 (m_TargetAnchor.position.x, m_TargetAnchor.position.y, m_HelicopterContext.transform.position.z);
		m_NextStateID = eHelicopterStateId.GOTO_STATE;
		m_IsDone = true;

        AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_Helicopter_LOOP", "TRBGRH_BL_Helicopter_START", "TRBGRH_BL_Helicopter_LOOP", "TRBGRH_BL_Helicopter_END", 1, false);
        AudioManager.Instance.PlayLoopingSFX("TRBGRH_BL_WindMove_LOOP", "TRBGRH_BL_WindMove_START", "TRBGRH_BL_WindMove_LOOP", "TRBGRH_BL_WindMove_END", 1, false);
    }
}
