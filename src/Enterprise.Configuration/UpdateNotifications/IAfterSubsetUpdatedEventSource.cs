/*
 * Subscribes a handler to updates of a subset, chosen either by type argument or by a Type object,
 * and returns a disposable subscription.
 */
using System;

namespace Enterprise.Configuration.UpdateNotifications
{
    public interface IAfterSubsetUpdatedEventSource
    {
        ISubsetUpdatingSubscription SubscribeToSubsetUpdatedEvent<TSubset>(Action handler);

        ISubsetUpdatingSubscription SubscribeToSubsetUpdatedEvent(Type subsetType, Action handler);
    }
}
