/// <summary>
/// Button that triggers its flow action, m_ActionKey, once fired.
/// </summary>
public class ActionUIButton : UIButton
{
    public override void OnButtonFire()
    {
        base.OnButtonFire();

        if (!string.IsNullOrEmpty(m_ActionKey))
        {
            SingletonComponent<FlowManager>.Instance.TriggerAction(m_ActionKey);
        }
    }
}
