/*
 * Read-only update status: a consistency flag, an optional issue date and blacklisted file names.
 */
using System;
using System.Collections.Generic;

namespace Enterprise.Configuration.Subsets.Updates
{
    public interface IUpdateStatus
    {
        bool IsConsistent { get; }

        DateTime? IssueDate { get; }

        IEnumerable<string> BlackListFileNames { get; }
    }
}
