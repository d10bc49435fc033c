/*
 * Contract exposing a delegate that supplies a licensing status provider on demand.
 */
using System;
using Enterprise.Common.Licensing;

namespace Enterprise.Licensing
{
    public interface ILicensingConsumptionContainer
    {
        Func<ILicensingStatusProvider> LicensingStatusProvider { get; }
    }
}
