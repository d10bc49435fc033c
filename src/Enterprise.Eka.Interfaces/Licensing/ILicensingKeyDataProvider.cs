/*
 * Gives the serial number of the licensing key.
 */
namespace Enterprise.Eka.Interfaces.Licensing
{
    public interface ILicensingKeyDataProvider
    {
        string GetLicensingKeySerialNumber();
    }
}
