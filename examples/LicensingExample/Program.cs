/*
 * Command-line entry that builds a licensing provider from nested wrappers over a UTC system clock
 * and a loader that throws on any configuration request. It prints the provider's status, then
 * passes the key file's bytes to ChangeActiveKey.
 */
using System;
using System.IO;

using Enterprise.Common.Licensing;
using Enterprise.Eka.Licensing;
using Enterprise.Licensing;

namespace LicensingExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // A missing argument or a nonexistent file prints usage to standard error and exits
            // with code 1.
            if (args.Length == 0 || !File.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: LicensingExample <key file>");
                return 1;
            }

            var licensingProvider = new LicensingProviderSynchronizingWrapper(
                new LicensingProviderWithCorrectExpirationInAllTimeZonesWrapper(
                    new TestableLicensingProviderDecorator(new LicensingProvider(new RefusingLicensingPdkFacade())),
                    new LicensingCurrentTimeProvider(new SystemCurrentTimeProvider(), new EmptyConfigurationLoader())));

            // Status is read before the key change, so the printed lines show the state before the
            // file is installed.
            var status = licensingProvider.GetLicensingStatusInfo();
            Console.WriteLine($"Invalidity reason: {status.InvalidityReason}");
            Console.WriteLine($"Fully functional: {status.IsFullyFunctional()}");
            Console.WriteLine($"Active key installed: {status.ActiveKey.IsInstalled}");

            var result = licensingProvider.ChangeActiveKey(File.ReadAllBytes(args[0]));
            Console.WriteLine($"Change active key: {result.Status} ({result.StatusCode})");
            return 0;
        }
    }
}
