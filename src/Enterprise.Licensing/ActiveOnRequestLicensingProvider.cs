/*
 * Serves every licensing operation from a provider that exists only for that call. Each public
 * method passes a lambda to WithShortLivedProvider. That method builds a fresh LiteIocContainer,
 * lets the supplied factory register the licensing declarations, resolves the provider, runs the
 * lambda and disposes the container. Nothing is kept between calls, so no provider state carries
 * over from one operation to the next.
 */
using System;
using Enterprise.Common.Licensing;
using Enterprise.Common.LiteContainer;
using Enterprise.Common.Logging;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
	public class ActiveOnRequestLicensingProvider :
		ILicensingProvider,
		ILicensingStatusProvider
	{
		public ActiveOnRequestLicensingProvider(
			IComponentLogger logger,
			Func<ILiteContainerContentManager, ILicensingManagementContainer> createLicensingContainer)
		{
			_logger = logger;
			_createLicensingContainer = createLicensingContainer;
		}

		public LicensingStatusInfo2 GetLicensingStatusInfo()
		{
			return WithShortLivedProvider(
				provider => provider.GetLicensingStatusInfo());
		}

		public LicenseOperationResult ChangeActiveKey(byte[] key)
		{
			return WithShortLivedProvider(
				provider => provider.ChangeActiveKey(key));
		}

		public LicenseOperationResult ChangeAdditionalKey(byte[] key)
		{
			return WithShortLivedProvider(
				provider => provider.ChangeAdditionalKey(key));
		}

		public LicenseOperationResult ApplyActivationCode(string activationCode)
		{
			return WithShortLivedProvider(
				provider => provider.ApplyActivationCode(activationCode));
		}

		public LicenseOperationResult RefreshTicket()
		{
			return WithShortLivedProvider(
				provider => provider.RefreshTicket());
		}

		public void RefreshDataStorage()
		{
			WithShortLivedProvider(
				provider => provider.RefreshDataStorage());
		}

		public void RemoveActiveKey()
		{
			WithShortLivedProvider(
				provider => provider.RemoveActiveKey());
		}

		public void RemoveAdditionalKey()
		{
			WithShortLivedProvider(
				provider => provider.RemoveAdditionalKey());
		}

		public LicenseApplicabilityCheckResult2 CheckLicenseApplicability(
			LicenseObjectToCheck licenseObject)
		{
			return WithShortLivedProvider(
				provider => provider.CheckLicenseApplicability(licenseObject));
		}

		/// <summary>
		/// The using block disposes the container after a normal return and also when the operation
		/// throws. The result is produced before disposal.
		/// </summary>
		private T WithShortLivedProvider<T>(Func<ILicensingProvider, T> operate)
		{
			using (var operationProviderHolder = CreateShortLivedContainer())
			{
				return operate(operationProviderHolder.LicensingProvider);
			}
		}

		private void WithShortLivedProvider(Action<ILicensingProvider> operate)
		{
			// Adapts void operations to the generic overload; the 0 is discarded.
			WithShortLivedProvider<int>(provider =>
			{
				operate(provider);
				return 0;
			});
		}

		private ShortLivedLicenseProviderHolder CreateShortLivedContainer()
		{
			return new ShortLivedLicenseProviderHolder(_logger, _createLicensingContainer);
		}

		/// <summary>
		/// Owns one container for the duration of a single operation.
		/// </summary>
		private sealed class ShortLivedLicenseProviderHolder : IDisposable
		{
			public ShortLivedLicenseProviderHolder(
				IComponentLogger logger,
				Func<ILiteContainerContentManager, ILicensingManagementContainer> createLicensingContainer)
			{
				_operationContainer = new LiteIocContainer(logger);
				// The factory receives the container as its content manager and must register
				// everything before OnProvidersRegistrationIsComplete runs on the next line.
				_declarations = createLicensingContainer(_operationContainer);
				_operationContainer.OnProvidersRegistrationIsComplete();
			}

			/// <summary>
			/// Resolves through the declarations on every access; WithShortLivedProvider reads it
			/// once per operation.
			/// </summary>
			public ILicensingProvider LicensingProvider { get { return _declarations.LicensingProvider(); } }

			public void Dispose()
			{
				_operationContainer.Dispose();
			}

			private readonly LiteIocContainer _operationContainer;
			private readonly ILicensingManagementContainer _declarations;
		}

		private readonly IComponentLogger _logger;
		private readonly Func<ILiteContainerContentManager, ILicensingManagementContainer> _createLicensingContainer;
	}
}
