/*
 * Expands a fixed set of placeholder names: the temp marker maps to the given directory, and two
 * spellings of the data crls marker map to a crls folder under the path from the resolver, which
 * is called on every such lookup.
 */
using System;
using System.IO;

using Enterprise.Common.ExtensionAlgorithms;
using Enterprise.Eka.Interfaces;

namespace Enterprise.Licensing
{
	public sealed class LicensingEnvironment : IEkaEnvironment
	{
        private readonly string _tempDirectory;
	    private readonly Func<string> _dataPathResolver;

		public LicensingEnvironment(string tempDirectory, Func<string> dataPathResolver)
		{
		    _tempDirectory = tempDirectory;
	        _dataPathResolver = dataPathResolver;
		}

		public bool ExpandEnvironmentVariable(string variableName, out string result)
		{
		    // Matching ignores case; for an unknown name, result stays equal to the input and
		    // false is returned.
		    result = variableName;
		    if (variableName.EqualsIgnoreCase("%Temp%"))
		    {
		        result = _tempDirectory;
                return true;
		    }
		    
            if (variableName.EqualsIgnoreCase("%Data%/crls/"))
            {
                // In the slash form, every backslash in the combined path, including the trailing
                // separator, becomes a forward slash.
                result = Path.Combine(_dataPathResolver(), @"crls\").Replace(@"\", @"/");
                return true;
            }
            
            if (variableName.EqualsIgnoreCase(@"%Data%\crls\"))
            {
                result = Path.Combine(_dataPathResolver(), @"crls\");
                return true;
            }

		    return false;
		}
	}
}
