/*
 * Disposable subscription returned when subscribing to subset updates.
 */
using System;

namespace Enterprise.Configuration.UpdateNotifications
{
    public interface ISubsetUpdatingSubscription : IDisposable
    {
    }
}
