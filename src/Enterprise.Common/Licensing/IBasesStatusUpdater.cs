/*
 * Receives the consistency state the bases have after an update.
 */
namespace Enterprise.Common.Licensing
{
    public interface IBasesStatusUpdater
    {
        void OnBasesUpdated(BasesConsistencyState basesConsistencyState);
    }
}
