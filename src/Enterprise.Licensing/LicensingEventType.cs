/*
 * Licensing event kinds: fetch success, fetch failures by source, invalid key, corrupted bases,
 * reload.
 */
namespace Enterprise.Licensing
{
    public enum LicensingEventType
    {
        Fetched,
        FetchError,
        FetchFileError,
        FetchRegistryError,
        FetchBlacklistError,
        InvalidKey,
        BasesCorrupted,
        Reloaded,
    }
}
