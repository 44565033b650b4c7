using System.Collections;

namespace Landano.CrossPromo
{
    /// <summary>
    /// The details of one promoted app, as the configuration gives them.
    /// </summary>
    public class CrossPromoAppData
    {
        private Hashtable m_Values;

        public CrossPromoAppData(Hashtable values)
        {
            m_Values = values;
        }
    }
}
