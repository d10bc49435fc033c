/*
 * Runs each licensing operation against a provider taken from a pool, by handing a lambda to the
 * base class's Execute together with one timeout fixed at construction. Value-returning operations
 * also hand Execute a default result. That default is the no-license status for the status query,
 * a connection-timeout operation result for key, activation and ticket operations, and a composed
 * result for the applicability check. The void operations pass only the lambda and the timeout.
 * The adapter keeps no state beyond the timeout and the shared static default result.
 */
using System;
using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Patterns.ObjectsPooling;
using Enterprise.Common.Services.ServiceProcessManagement;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing.Adapters
{
    public sealed class LicensingProviderAdapterForPool<TLicensingProvider> : 
        TolerantToShutdownObjectsPoolAdapterBase<TLicensingProvider>, ILicensingProvider, ILicensingStatusProvider
        where TLicensingProvider: class, ILicensingProvider
    {
        /// <summary>
        /// Used unchanged by every call and set only in the constructor, so a different timeout
        /// needs a new adapter.
        /// </summary>
        private readonly TimeSpan _licensingOperationTimeout;

        /// <summary>
        /// The pool, controller state provider and logger go straight to the base class; only the
        /// timeout is kept here.
        /// </summary>
        public LicensingProviderAdapterForPool(
            IObjectsPool<TLicensingProvider> objectsPool, 
            IOutprocControllerStateProvider outprocControllerStateProvider,
            ISupportInformationLogger supportInformationLogger,
            TimeSpan licensingOperationTimeout)
            : base(objectsPool, outprocControllerStateProvider, supportInformationLogger)
        {
            _licensingOperationTimeout = licensingOperationTimeout;
        }

        public LicensingStatusInfo2 GetLicensingStatusInfo()
        {
            // NoLicense is the default value handed to Execute alongside the pooled status query.
            return Execute(
                adaptee => adaptee.GetLicensingStatusInfo(), 
                _licensingOperationTimeout, 
                LicensingStatusInfo2.NoLicense);
        }

        public LicenseOperationResult ChangeActiveKey(byte[] key)
        {
            // The key array is captured by reference in the closure, so the pooled provider works
            // on the caller's array, not a copy.
            return Execute(
                adaptee => adaptee.ChangeActiveKey(key),
                _licensingOperationTimeout,
                DefaultLicenseOperationResult);
        }

        public LicenseOperationResult ChangeAdditionalKey(byte[] key)
        {
            return Execute(
                adaptee => adaptee.ChangeAdditionalKey(key),
                _licensingOperationTimeout,
                DefaultLicenseOperationResult);
        }

        public LicenseOperationResult ApplyActivationCode(string activationCode)
        {
            return Execute(
                adaptee => adaptee.ApplyActivationCode(activationCode),
                _licensingOperationTimeout,
                DefaultLicenseOperationResult);
        }

        public LicenseOperationResult RefreshTicket()
        {
            return Execute(
                adaptee => adaptee.RefreshTicket(),
                _licensingOperationTimeout,
                DefaultLicenseOperationResult);
        }

        public void RefreshDataStorage()
        {
            // Nothing is returned, so only the lambda and timeout go to Execute, with no default.
            Execute(adaptee => adaptee.RefreshDataStorage(), _licensingOperationTimeout);
        }

        public void RemoveActiveKey()
        {
            Execute(adaptee => adaptee.RemoveActiveKey(), _licensingOperationTimeout);
        }

        public void RemoveAdditionalKey()
        {
            Execute(adaptee => adaptee.RemoveAdditionalKey(), _licensingOperationTimeout);
        }

        public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(LicenseObjectToCheck licenseObject)
        {
            // Built anew on each call from false, the shared timeout result and NoLicense, reusing
            // the defaults the other operations pass.
            var defaultResult = new LicenseApplicabilityCheckResult2(
                false,
                DefaultLicenseOperationResult, 
                LicensingStatusInfo2.NoLicense);

            return Execute(
                adaptee => adaptee.CheckLicenseApplicability(licenseObject),
                _licensingOperationTimeout, 
                defaultResult);
        }

        /// <summary>
        /// One instance per closed generic type, carrying ConnectionTimeout as both status and
        /// status code; every key, activation, ticket and applicability default reuses it.
        /// </summary>
        private static readonly LicenseOperationResult DefaultLicenseOperationResult = new LicenseOperationResult(
            LicenseOperationStatus.ConnectionTimeout, 
            LicenseOperationStatusCode.ConnectionTimeout);
    }
}
