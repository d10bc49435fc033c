/*
 * Immutable pair of event settings and a description text, both set once in the constructor.
 */
namespace Enterprise.Ksc.Integration.Interfaces
{
    public sealed class KscEvent
    {
        public KscEvent(KscEventSettings settings, string description)
        {
            Settings = settings;
            Description = description;
        }

        public KscEventSettings Settings { get; }

        public string Description { get; }
    }
}
