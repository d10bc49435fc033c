/*
 * Typed accessors over a resource provider for licensing strings. Each one fetches a string by a
 * fixed key and, where it takes arguments, fills the numbered placeholders with string.Format.
 */
namespace Enterprise.Common.Localizing
{
    public static class EnterpriseResourcesStringsResourceProviderHelper
    {
        public static string GetString_Licensing_StatusInfo(
            this IResourceProvider resourceProvider,
            string activeKeyInfo,
            string licensingSubsystemName,
            string additionalKeyInfo)
        {
            // The arguments fill {0}, {1} and {2} in the order activeKeyInfo,
            // licensingSubsystemName, additionalKeyInfo; a resource with a higher placeholder
            // index makes string.Format throw FormatException.
            return string.Format(
                resourceProvider.GetString("Licensing_StatusInfo"),
                activeKeyInfo,
                licensingSubsystemName,
                additionalKeyInfo);
        }

        public static string GetString_Licensing_KeyIsAbsent(this IResourceProvider resourceProvider)
        {
            return resourceProvider.GetString("Licensing_KeyIsAbsent");
        }

        public static string GetString_Licensing_KscChangedSomething(this IResourceProvider resourceProvider)
        {
            return resourceProvider.GetString("Licensing_KscChangedSomething");
        }

        /// <summary>
        /// The user name fills placeholder {0}.
        /// </summary>
        public static string GetString_Licensing_UserChangedSomething(this IResourceProvider resourceProvider, string user)
        {
            return string.Format(resourceProvider.GetString("Licensing_UserChangedSomething"), user);
        }
    }
}
