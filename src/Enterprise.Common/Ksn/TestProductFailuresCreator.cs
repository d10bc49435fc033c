/*
 * Throws a deliberate InvalidOperationException only when licensing tests are enabled and a file
 * named create_test_failure exists in the application's base directory. If either condition is
 * false, the call does nothing.
 */
using System;

using Enterprise.Common.Helpers;
using Enterprise.Common.ReactiveTests;

namespace Enterprise.Common.Ksn
{
    public static class TestProductFailuresCreator
    {
        private const string FailureRequestFileName = "create_test_failure";

        public static void CreateFailureOnRequestIfTestModeIsOn()
        {
            if (TestHarnessPresenceSignaler.IsLicensingTestsEnabled
                && SpecialBehaviourFileExistsChecker.DoesFileExistInProductBinaryDirectory(FailureRequestFileName))
            {
                throw new InvalidOperationException("A test failure is created on request.");
            }
        }
    }
}
