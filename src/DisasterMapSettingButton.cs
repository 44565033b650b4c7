/// <summary>
/// Clears CodyController's queued-completion callback and stops it, then runs the base info-menu
/// button action.
/// </summary>
public class DisasterMapSettingButton : TelraTia.StoreFront.InfoMenuButton
{
    public override void OnButtonFire()
    {
        SingletonComponent<CodyController>.Instance.QueueComplete = null;
        SingletonComponent<CodyController>.Instance.Stop(false);
        base.OnButtonFire();
    }
}
