/*
 * Configuration subset exposing the installation's identifier string.
 */
namespace Enterprise.Configuration.Subsets.Updates
{
    public interface IInstallationIdentitySubset
    {
        string InstallationIdentifier { get; }
    }
}
