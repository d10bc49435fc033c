/*
 * Checks for and reads text files by name in the application's base directory, resolving each name
 * with Path.Combine against AppContext.BaseDirectory. An absolute fileName makes Path.Combine
 * ignore that directory.
 */
using System;
using System.IO;

namespace Enterprise.Common.Helpers
{
    public static class SpecialBehaviourFileExistsChecker
    {
        public static bool DoesFileExistInProductBinaryDirectory(string fileName)
        {
            return File.Exists(GetPathInProductBinaryDirectory(fileName));
        }

        public static string GetFileContentInProductBinaryDirectory(string fileName)
        {
            return File.ReadAllText(GetPathInProductBinaryDirectory(fileName));
        }

        private static string GetPathInProductBinaryDirectory(string fileName)
        {
            return Path.Combine(AppContext.BaseDirectory, fileName);
        }
    }
}
