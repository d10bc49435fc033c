/*
 * Contract for subscribing to a parameterless notice that licensing status changed.
 */
using System;
using Enterprise.Common;

namespace Enterprise.Licensing.LicensingStatus
{
    public interface ILicensingStatusChangedEventProvider
    {
        event Action LicensingStatusChanged;
    }
}
