/*
 * Reads the bases' update date and black-list files, and checks the local bases.
 */
using System;
using System.Collections.Generic;

namespace Enterprise.UpdaterFacade.UpdaterServices
{
    public interface IBasesOperations
    {
        DateTime GetUpdateDate();

        IEnumerable<string> GetBlacklistFiles();

        bool CheckLocalBases();
    }
}
