/*
 * Covariant notifier contract that exposes an event-settings factory and sends events.
 */
namespace Enterprise.Ksc.Integration.Interfaces
{
    public interface IProductSpecificKscEventsNotifier<out TFactory>
    {
        TFactory KscEventSettingsFactory { get; }

        void NotifyEvent(KscEvent kscEvent);
    }
}
