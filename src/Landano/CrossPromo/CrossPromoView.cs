namespace Landano.CrossPromo
{
    /// <summary>
    /// The cross-promo landing page.
    /// </summary>
    public class CrossPromoView : View
    {
    }
}
