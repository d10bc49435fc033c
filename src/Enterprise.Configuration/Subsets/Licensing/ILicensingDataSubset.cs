/*
 * Configuration subset holding licensing raw data as a byte collection.
 */
using System.Collections.Generic;

namespace Enterprise.Configuration.Subsets.Licensing
{
    public interface ILicensingDataSubset
    {
        ICollection<byte> RawData { get; }
    }
}
