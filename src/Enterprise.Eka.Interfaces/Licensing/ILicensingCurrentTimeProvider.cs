/*
 * Supplies the current UTC time to licensing.
 */
using System;

namespace Enterprise.Eka.Interfaces.Licensing
{
    public interface ILicensingCurrentTimeProvider
    {
        DateTime GetCurrentTimeUtc();
    }
}
