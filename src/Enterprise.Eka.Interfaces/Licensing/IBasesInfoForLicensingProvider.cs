/*
 * Gives licensing the bases' release date, consistency and black-list file paths.
 */
using System;

namespace Enterprise.Eka.Interfaces.Licensing
{
    public interface IBasesInfoForLicensingProvider
    {
        DateTime GetReleaseDate();

        bool AreBasesConsistent();

        string[] GetBlackListFilePaths();
    }
}
