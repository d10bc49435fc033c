/*
 * Contravariant logger contract for typed events plus verbose text messages.
 */
namespace Enterprise.Common.Logging
{
    public interface IComponentLogger<in TEvent>
    {
        void Write(TEvent loggedEvent);

        void WriteVerbose(string message);
    }
}
