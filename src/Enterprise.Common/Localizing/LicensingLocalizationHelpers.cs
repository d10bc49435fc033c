/*
 * Builds the ticket-refresh status text by filling a resource template with the status code's own
 * resource text and a day count.
 */
using Enterprise.Common.Licensing;

namespace Enterprise.Common.Localizing
{
    public static class LicensingLocalizationHelpers
    {
        public static string GetRefreshTicketErrorStatus(
            IResourceProvider resourceProvider,
            LicenseOperationStatusCode statusCode,
            int daysTillTicketExpiration)
        {
            // The code's resource name is the prefix plus the enum member's name; that text fills
            // {0} and the days fill {1} of the template.
            return string.Format(
                resourceProvider.GetString("Licensing_RefreshTicketErrorStatus"),
                resourceProvider.GetString("Licensing_LicenseOperationStatusCode_" + statusCode),
                daysTillTicketExpiration);
        }
    }
}
