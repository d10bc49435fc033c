/*
 * Decorates an ILicensingProvider so that each call runs inside ExecuteGuarded of one shared
 * SynchronizingGuard. Arguments and results pass through unchanged.
 */
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Threading;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
    public class LicensingProviderSynchronizingWrapper : ILicensingProvider
    {
        /// <summary>
        /// This field is static, so every instance of the wrapper shares this one guard, whatever
        /// provider it wraps. Whatever exclusion the guard gives spans calls through all wrappers,
        /// not just calls to one wrapped object.
        /// </summary>
        private static readonly SynchronizingGuard Guard = new SynchronizingGuard();
        private readonly ILicensingProvider _wrapped;

        public LicensingProviderSynchronizingWrapper(ILicensingProvider wrapped)
        {
            _wrapped = wrapped;
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            return Guard.ExecuteGuarded(() => _wrapped.GetLicensingStatusInfo());
        }

        public LicenseOperationResult ChangeActiveKey(byte[] key)
        {
            return Guard.ExecuteGuarded(() => _wrapped.ChangeActiveKey(key));
        }

        public LicenseOperationResult ChangeAdditionalKey(byte[] key)
        {
            return Guard.ExecuteGuarded(() => _wrapped.ChangeAdditionalKey(key));
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return Guard.ExecuteGuarded(() => _wrapped.ApplyActivationCode(activationCode));
        }

        public LicenseOperationResult RefreshTicket()
        {
            // The explicit type argument fixes the result type when a method group is passed
            // instead of a lambda.
            return Guard.ExecuteGuarded<LicenseOperationResult>(_wrapped.RefreshTicket);
        }

        public void RefreshDataStorage()
        {
            // Void members pass the method group directly, with no result to return.
            Guard.ExecuteGuarded(_wrapped.RefreshDataStorage);
        }

        public void RemoveActiveKey()
        {
            Guard.ExecuteGuarded(_wrapped.RemoveActiveKey);
        }

        public void RemoveAdditionalKey()
        {
            Guard.ExecuteGuarded(_wrapped.RemoveAdditionalKey);
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            return Guard.ExecuteGuarded(() => _wrapped.CheckLicenseApplicability(licenseObject));
        }
    }
}
