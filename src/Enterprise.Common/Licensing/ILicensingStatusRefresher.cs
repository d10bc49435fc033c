/*
 * Requests a refresh of the licensing status; no result is returned.
 */
namespace Enterprise.Common.Licensing
{
    public interface ILicensingStatusRefresher
    {
        void RefreshLicensingStatus();
    }
}
