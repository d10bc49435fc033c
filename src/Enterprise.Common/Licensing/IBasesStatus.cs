/*
 * Reads the bases state: whether they are consistent, their issue date and their black-list file
 * names.
 */
using System;
using System.Collections.Generic;

namespace Enterprise.Common.Licensing
{
    public interface IBasesStatus
    {
        bool AreBasesConsistent();

        DateTime GetIssueDate();

        IEnumerable<string> GetBlackListFileNames();
    }
}
