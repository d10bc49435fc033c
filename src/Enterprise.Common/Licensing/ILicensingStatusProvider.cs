/*
 * Supplies the current licensing status as a LicensingStatusInfo2 value.
 */
namespace Enterprise.Common.Licensing
{
    public interface ILicensingStatusProvider
    {
        LicensingStatusInfo2 GetLicensingStatusInfo();
    }
}
