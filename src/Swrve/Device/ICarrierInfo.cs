/*
 * Contract for reporting a carrier's name, ISO country code and code.
 */
namespace Swrve.Device {
    public interface ICarrierInfo
    {
        string GetName();

        string GetIsoCountryCode();

        string GetCarrierCode();
    }
}
