/*
 * Contract for reporting that licensing status changed, with no details passed.
 */
namespace Enterprise.Licensing.LicensingStatus
{
    public interface ILicensingStatusManager
    {
        void OnLicensingStatusChanged();
    }
}
