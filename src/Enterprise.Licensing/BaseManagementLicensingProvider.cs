/*
 * Wraps another licensing provider and calls the supplied persist action after each operation that
 * changes licensing state, so changes are written out as soon as they are made. Status and
 * applicability queries pass straight through without persisting.
 */
using System;
using Enterprise.Common.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
	public sealed class BaseManagementLicensingProvider : ILicensingProvider, ILicensingStatusProvider
	{
		public BaseManagementLicensingProvider(
			ILicensingProvider baseLicensingProvider,
			Action persistLicensingData)
		{
			_baseLicensingProvider = baseLicensingProvider;
			_persistLicensingData = persistLicensingData;
		}

		public LicensingStatusInfo2 GetLicensingStatusInfo()
		{
			return _baseLicensingProvider.GetLicensingStatusInfo();
		}

		public LicenseOperationResult ChangeActiveKey(byte[] key)
		{
			var result = _baseLicensingProvider.ChangeActiveKey(key);
			// Persistence runs whatever the result reports, errors included. It is skipped only
			// when the base call throws, and the result is returned unchanged once the action
			// completes.
			_persistLicensingData();
			return result;
		}

		public LicenseOperationResult ChangeAdditionalKey(byte[] key)
		{
			var result = _baseLicensingProvider.ChangeAdditionalKey(key);
			_persistLicensingData();
			return result;
		}

		public LicenseOperationResult ApplyActivationCode(string activationCode)
		{
			var result = _baseLicensingProvider.ApplyActivationCode(activationCode);
			_persistLicensingData();
			return result;
		}

		public LicenseOperationResult RefreshTicket()
		{
			var result = _baseLicensingProvider.RefreshTicket();
			_persistLicensingData();
			return result;
		}

		public void RefreshDataStorage()
		{
			// The void operations keep the same order: base call first, then persistence.
			_baseLicensingProvider.RefreshDataStorage();
			_persistLicensingData();
		}

		public void RemoveActiveKey()
		{
			_baseLicensingProvider.RemoveActiveKey();
			_persistLicensingData();
		}

		public void RemoveAdditionalKey()
		{
			_baseLicensingProvider.RemoveAdditionalKey();
			_persistLicensingData();
		}

		public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(
			LicenseObjectToCheck licenseObject)
		{
			// A read-only check, so nothing is persisted.
			return _baseLicensingProvider.CheckLicenseApplicability(licenseObject);
		}

		private readonly ILicensingProvider _baseLicensingProvider;
		private readonly Action _persistLicensingData;
	}
}
