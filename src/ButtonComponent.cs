/// <summary>
/// The steps of a button press. A UIButton reports each step to its observers as a ButtonState.
/// </summary>
public static class ButtonComponent
{
    public enum ButtonState
    {
        ButtonUp,
        ButtonDown,
        ButtonFire,
        ButtonCancel
    }
}
