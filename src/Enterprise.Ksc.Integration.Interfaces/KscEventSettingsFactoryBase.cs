/*
 * Abstract factory for two kinds of event settings: a licence change and a licence change made by
 * a user.
 */
namespace Enterprise.Ksc.Integration.Interfaces
{
    public abstract class KscEventSettingsFactoryBase
    {
        public abstract KscEventSettings CreateLicenseChangedEventSettings();

        public abstract KscEventSettings CreateUserChangedLicenseEventSettings();
    }
}
