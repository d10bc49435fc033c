/*
 * Reads base metadata through an operations object, wrapping each query in the guard's read
 * access. Blacklist file names are turned into full paths under the working directory given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Enterprise.Common.Ksn;
using Enterprise.Common.Threading;
using Enterprise.UpdaterFacade.UpdaterServices;

namespace Enterprise.Licensing
{
    public class TerminalBaseProperties : IBasesProperties
    {
        private readonly IReadWriteGuard _basesGuard;
        private readonly IBasesOperations _basesOperations;
        private readonly string _basesWorkingPath;

        public TerminalBaseProperties(IReadWriteGuard basesGuard, IBasesOperations basesOperations, string basesWorkingPath)
        {
            _basesWorkingPath = basesWorkingPath;
            _basesGuard = basesGuard;
            _basesOperations = basesOperations;
        }

        public DateTime IssueDate
        {
            get
            {
                return _basesGuard.ExecuteWithReadAccess(() => _basesOperations.GetUpdateDate());
            }
        }

        public IEnumerable<string> BlackLists
        {
            // Only the file listing runs under read access; Select is lazy, so Path.Combine runs
            // when the caller enumerates. For example, a listed name b.dat under working path W
            // comes out as Path.Combine(W, "b.dat").
            get { return _basesGuard.ExecuteWithReadAccess(() => _basesOperations.GetBlacklistFiles()).Select(filename => Path.Combine(_basesWorkingPath, filename)); }
        }

        public bool CheckConsistency()
        {
            return _basesGuard.ExecuteWithReadAccess(() => _basesOperations.CheckLocalBases());
        }
    }
}
