/*
 * Decides whether the activation ticket needs refreshing, performs the refresh and records the
 * outcome in configuration and the event log. ShouldRefresh is the gate and RefreshTicket the
 * action. They share IActivationTicketRefreshStatusSubset: RefreshTicket writes LastCheckDate and
 * ShouldRefresh reads it, which limits refreshes to one per UTC day.
 */
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Localizing;
using Enterprise.Common.Logging;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
	public sealed class ActivationTicketRefresher
	{
		public ActivationTicketRefresher(
			ILicensingProvider licensingProvider,
			IConfigurationManager configurationManager,
			ICurrentTimeProvider currentTimeProvider,
			IEventLogLogger eventLogLogger,
			IComponentLogger logger,
			IResourceProvider resourceProvider)
		{
			_licensingProvider = licensingProvider;
			_configurationManager = configurationManager;
			_currentTimeProvider = currentTimeProvider;
			_eventLogLogger = eventLogLogger;
			_logger = logger;
			_resourceProvider = resourceProvider;
		}

		public bool ShouldRefresh()
		{
			_logger.WriteInformation("[TicketRefresher] Checking if ticket refresh is necessary.");

			// The && short-circuits, so configuration is not loaded when the active key has no
			// activation ticket installed.
			return _licensingProvider.GetLicensingStatusInfo().ActiveKey.IsActivationTicketInstalled()
				&& IsNotYetCheckedToday();
		}

		public void RefreshTicket()
		{
			_logger.WriteInformation("[TicketRefresher] Refreshing ticket.");

			var result = _licensingProvider.RefreshTicket();
			// The status is saved before the event log entry and for every result, errors
			// included, so a failed refresh still marks today as checked and is not retried until
			// the UTC date changes.
			SaveStatusToSubset(result);
			WriteToEventLog(result);
		}

		private bool IsNotYetCheckedToday()
		{
			var lastCheckDate = _configurationManager.Load<IActivationTicketRefreshStatusSubset>().LastCheckDate;
			// Only the date part of the current UTC time is compared, and any stored date other
			// than today, earlier or later, counts as not yet checked.
			return lastCheckDate != _currentTimeProvider.GetCurrentUtcTime().Date;
		}

		private void SaveStatusToSubset(LicenseOperationResult result)
		{
			_logger.WriteInformation("[TicketRefresher] Saving status to configuration.");

			_configurationManager.Modify<IActivationTicketRefreshStatusSubset>(
				subset =>
				{
					subset.LastStatusCode = result.StatusCode;
					subset.LastCheckDate = _currentTimeProvider.GetCurrentUtcTime().Date;
				});
		}

		private void WriteToEventLog(LicenseOperationResult result)
		{
			if (result.Status == LicenseOperationStatus.Error)
			{
				var logText = LicensingLocalizationHelpers.GetRefreshTicketErrorStatus(
					_resourceProvider,
					result.StatusCode,
					GetDaysTillTicketExpiration());

				_eventLogLogger.Write(
					logText,
					EventSeverity.Warning,
					"Licensing",
					2055);
			}
		}

		private int GetDaysTillTicketExpiration()
		{
			return _licensingProvider.GetLicensingStatusInfo().ActiveKey.DaysTillExpirationDate;
		}

		private readonly ILicensingProvider _licensingProvider;
		private readonly IConfigurationManager _configurationManager;
		private readonly ICurrentTimeProvider _currentTimeProvider;
		private readonly IEventLogLogger _eventLogLogger;
		private readonly IComponentLogger _logger;
		private readonly IResourceProvider _resourceProvider;
	}
}
