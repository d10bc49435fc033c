/*
 * Immutable result of a license applicability check, bundling the verdict with an operation result
 * and a licensing status. The constructor stores each value as given, without null checks.
 */
namespace Enterprise.Common.Licensing
{
    public sealed class LicenseApplicabilityCheckResult2
    {
        public LicenseApplicabilityCheckResult2(
            bool isLicenseApplicable,
            LicenseOperationResult result,
            LicensingStatusInfo2 licensingStatusInfo)
        {
            IsLicenseApplicable = isLicenseApplicable;
            Result = result;
            LicensingStatusInfo = licensingStatusInfo;
        }

        public bool IsLicenseApplicable { get; }

        public LicenseOperationResult Result { get; }

        public LicensingStatusInfo2 LicensingStatusInfo { get; }
    }
}
