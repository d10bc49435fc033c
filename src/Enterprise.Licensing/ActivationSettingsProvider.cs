/*
 * Builds the activation settings that licensing uses: the service address, installation and
 * machine identifiers, product version and localization id. The defaults are assembled once in the
 * constructor. If licensing tests were enabled at that time, each request rebuilds the settings
 * with a service address that a file in the product binary directory can override.
 */
using Enterprise.Common;
using Enterprise.Common.Helpers;
using Enterprise.Common.ReactiveTests;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Updates;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
	public sealed class ActivationSettingsProvider
	{
		public ActivationSettingsProvider(
			IConfigurationLoader configurationLoader,
			string localizationId)
		{
			// Read only once, so turning the test harness on or off after construction does not
			// change this instance.
			_isLicensingTestsEnabled = TestHarnessPresenceSignaler.IsLicensingTestsEnabled;

			_defaultActivationSettings = new ActivationSettings(
				ActivationServiceUrl,
				configurationLoader.Load<IInstallationIdentitySubset>().InstallationIdentifier,
				configurationLoader.Load<IInstallationIdentitySubset>().InstallationIdentifier,
				AssemblyHelper.GetProductVersion(),
				localizationId);
		}

		public ActivationSettings GetActivationSettings()
		{
			if (!_isLicensingTestsEnabled)
			{
				return _defaultActivationSettings;
			}

			// Only the address differs from the defaults. The file is checked on every call, so
			// creating, changing or deleting it takes effect without recreating the provider.
			return new ActivationSettings(
				GetActivationUrl(),
				_defaultActivationSettings.InstallationId,
				_defaultActivationSettings.MachineId,
				_defaultActivationSettings.ProductVersion,
				_defaultActivationSettings.LocalizationId);
		}

		private static string GetActivationUrl()
		{
			if (!SpecialBehaviourFileExistsChecker.DoesFileExistInProductBinaryDirectory(ActivationServiceUrlFileName))
			{
				return ActivationServiceUrl;
			}

			return SpecialBehaviourFileExistsChecker.GetFileContentInProductBinaryDirectory(
				ActivationServiceUrlFileName);
		}

		private const string ActivationServiceUrlFileName = "activation_service_url";
		private const string ActivationServiceUrl = "https://activation.vendor.example/activationservice/activationservice.svc/";

		private readonly ActivationSettings _defaultActivationSettings;
		private readonly bool _isLicensingTestsEnabled;
	}
}
