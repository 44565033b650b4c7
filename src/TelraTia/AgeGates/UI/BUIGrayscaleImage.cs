using TelraTia.BelnoTra;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// An image drawn with a grayscale material, tinted through its "_GrayscaleBaseColor".
    /// </summary>
    public class BUIGrayscaleImage : BUIImage
    {
    }
}
