/*
 * Object passed to licence applicability checks; it declares no members.
 */
namespace Enterprise.Common.Licensing
{
    public class LicenseObjectToCheck
    {
    }
}
