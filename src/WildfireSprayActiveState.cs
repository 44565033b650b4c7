/// <summary>
/// Plays the wildfire intro voice line through CodyController with the idle animation type.
/// </summary>
public class WildfireSprayActiveState : SprayActiveState
{
  protected override void PlayVo()
  {
    // CODY VO
    CodyController.Instance.Play( new CodyController.sCodyVOData( "TUTO_HW_SPRAY_INTRO_WILD" ), CodyController.eAnimationType.Idle, false, true );
  }
}
