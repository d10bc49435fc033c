using System;
using Enterprise.Common;

namespace Enterprise.Licensing.LicensingStatus
{
    public class LicensingStatusChangedEventManager : ILicensingStatusManager, ILicensingStatusChangedEventProvider
    {
        #region LicesingStatusEvents

        public void OnLicensingStatusChanged()
        {
            LicensingStatusChanged();
        }

        #region ILicensingStatusChangedEventProvider

        public event Action LicensingStatusChanged = Actions.DoNothing;

        #endregion

        #endregion
    }
}
