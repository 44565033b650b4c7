using System.Collections;

namespace Landano.CrossPromo
{
    /// <summary>
    /// One placement of the cross-promo tray, with how often the tray was available and opened
    /// there.
    /// </summary>
    public class CrossPromoLocation
    {
        private Hashtable m_Values;

        public CrossPromoLocation(Hashtable values)
        {
            m_Values = values;
        }

        public int CurrentCountTrayStartedOpen { get; set; }

        public int CurrentCountTrayWasAvailable { get; set; }
    }
}
