/*
 * Immutable pair of a coarse operation status and a more specific status code, stored without
 * checking them against each other.
 */
namespace Enterprise.Common.Licensing
{
    public sealed class LicenseOperationResult
    {
        public LicenseOperationResult(LicenseOperationStatus status, LicenseOperationStatusCode statusCode)
        {
            Status = status;
            StatusCode = statusCode;
        }

        public LicenseOperationStatus Status { get; }

        public LicenseOperationStatusCode StatusCode { get; }
    }
}
