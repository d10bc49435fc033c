/*
 * Raises the licensing status changed event when notified, joining the reporting and subscribing
 * roles in one object.
 */
using System;
using Enterprise.Common;

namespace Enterprise.Licensing.LicensingStatus
{
    public class LicensingStatusChangedEventManager : ILicensingStatusManager, ILicensingStatusChangedEventProvider
    {
        #region LicensingStatusEvents

        public void OnLicensingStatusChanged()
        {
            LicensingStatusChanged();
        }

        #region ILicensingStatusChangedEventProvider

        /// <summary>
        /// Starts with a no-op handler, so raising it before anyone subscribes does not hit a null
        /// delegate.
        /// </summary>
        public event Action LicensingStatusChanged = Actions.DoNothing;

        #endregion

        #endregion
    }
}
