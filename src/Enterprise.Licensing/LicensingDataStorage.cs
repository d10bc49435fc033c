/*
 * Holds licensing data bytes in memory, loaded lazily from the licensing data configuration
 * subset. Save only replaces the in-memory copy, and Persist writes that copy back to
 * configuration.
 */
using System.Linq;

using Enterprise.Common.Collections;
using Enterprise.Configuration;
using Enterprise.Configuration.Subsets.Licensing;
using Enterprise.Eka.Interfaces.Licensing;

namespace Enterprise.Licensing
{
	public sealed class LicensingDataStorage : ILicensingDataStorage
	{
		private readonly IConfigurationManager _configurationManager;

		private byte[] _data;

		public LicensingDataStorage(IConfigurationManager configurationManager)
		{
            _configurationManager = configurationManager;
		}

		public byte[] Load()
		{
			// The first Load copies RawData into a new array and keeps it. Later calls return that
			// array, or whatever array Save stored, as is.
			return _data ?? (_data = _configurationManager.Load<ILicensingDataSubset>().RawData.ToArray());
		}

		public void Save(byte[] data)
		{
            _data = data;
		}

		public void Persist()
		{
            var subset = _configurationManager.Load<ILicensingDataSubset>();
            // If configuration already holds identical bytes, nothing is saved.
            if (subset.RawData.SequenceEqual(_data))
            {
                return;
            }

            subset.RawData.ReplaceContentWithRange(_data);
		    _configurationManager.Save(subset);
		}
	}
}
