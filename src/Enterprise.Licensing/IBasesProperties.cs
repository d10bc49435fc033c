/*
 * Contract exposing a consistency check, an issue date and blacklist entries.
 */
using System.Collections.Generic;
using Enterprise.Common.Ksn;

namespace Enterprise.Licensing
{
    public interface IBasesProperties
    {
        bool CheckConsistency();

        System.DateTime IssueDate { get; }

        IEnumerable<string> BlackLists { get; }
    }
}
