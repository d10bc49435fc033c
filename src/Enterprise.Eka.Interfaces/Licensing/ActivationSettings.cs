/*
 * Immutable bundle of activation parameters: the endpoint URL, installation, machine and
 * localization identifiers, and the product version. Each string is stored as given, with no null
 * or format checks.
 */
namespace Enterprise.Eka.Interfaces.Licensing
{
    public sealed class ActivationSettings
    {
        public ActivationSettings(
            string url,
            string installationId,
            string machineId,
            string productVersion,
            string localizationId)
        {
            Url = url;
            InstallationId = installationId;
            MachineId = machineId;
            ProductVersion = productVersion;
            LocalizationId = localizationId;
        }

        public string Url { get; }

        public string InstallationId { get; }

        public string MachineId { get; }

        public string ProductVersion { get; }

        public string LocalizationId { get; }
    }
}
