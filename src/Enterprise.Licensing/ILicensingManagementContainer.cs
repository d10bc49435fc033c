/*
 * Contract exposing a delegate that supplies a licensing provider on demand.
 */
using System;
using Enterprise.Common.Licensing;

namespace Enterprise.Licensing
{
    public interface ILicensingManagementContainer
    {
        Func<ILicensingProvider> LicensingProvider { get; }
    }
}
