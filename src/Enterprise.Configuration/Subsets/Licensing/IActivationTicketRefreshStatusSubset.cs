/*
 * Configuration subset holding the last ticket-refresh status code and the date of the last check.
 */
using System;

using Enterprise.Common.Licensing;

namespace Enterprise.Configuration.Subsets.Licensing
{
    public interface IActivationTicketRefreshStatusSubset
    {
        LicenseOperationStatusCode LastStatusCode { get; set; }

        DateTime LastCheckDate { get; set; }
    }
}
