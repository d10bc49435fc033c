/*
 * ToKscEventWithDescription builds an event from these settings and a description text.
 */
namespace Enterprise.Ksc.Integration.Interfaces
{
    public class KscEventSettings
    {
        public KscEvent ToKscEventWithDescription(string description)
        {
            return new KscEvent(this, description);
        }
    }
}
