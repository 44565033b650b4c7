/*
 * Lets code assign the LocalizationKey of a BUIText-derived text element.
 */
using TelraTia.BelnoTra;

namespace Landano.Advertisements.Utilities
{
    public class LocalizedText : BUIText
    {
        public void SetKey(string key)
        {
            LocalizationKey = key;
        }
    }
}
