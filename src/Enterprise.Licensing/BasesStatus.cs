/*
 * Reports whether the bases are consistent, their issue date and their blacklist file names. Each
 * value is cached in a memoizer that reads IBasesProperties only on first request. OnBasesUpdated
 * records the new consistency state and recomputes consistency at once. Only when the bases turn
 * out consistent does it also reload the issue date and blacklist; otherwise those keep their
 * earlier cached values.
 */
using System;
using System.Collections.Generic;
using Enterprise.Common;
using Enterprise.Common.Licensing;
using Enterprise.Common.Logging;
using Enterprise.Common.Threading;
using static Enterprise.Common.ExceptionHandling;

namespace Enterprise.Licensing
{
	[Concurrent]
	public sealed class BasesStatus : IBasesStatus, IBasesStatusUpdater
	{
		public BasesStatus(IBasesProperties basesProperties, ISupportInformationLogger logger, bool isBlackListExist = true)
		{
			_basesProperties = basesProperties;
			_logger = logger;
			_getAreBasesConsistent = new ConcurrentMemoizer<bool>(AreBasesConsistentImpl);
			_getIssueDate = new ConcurrentMemoizer<DateTime>(() => _basesProperties.IssueDate);
			// When isBlackListExist is false, the blacklist is an empty list and
			// IBasesProperties.BlackLists is never read.
			_getBlackListFileNames = isBlackListExist 
				? new ConcurrentMemoizer<IEnumerable<string>>(() => _basesProperties.BlackLists) 
				: new ConcurrentMemoizer<IEnumerable<string>>(() => new List<string>());
		}

		public void OnBasesUpdated(BasesConsistencyState basesConsistencyState)
		{
			RefreshBasesStatus(basesConsistencyState);
		}

		public bool AreBasesConsistent() => _getAreBasesConsistent.GetValue();

		public DateTime GetIssueDate() => _getIssueDate.GetValue();

		public IEnumerable<string> GetBlackListFileNames() => _getBlackListFileNames.GetValue();

		private bool AreBasesConsistentImpl()
		{
			switch (_basesConsistencyState)
			{
				case BasesConsistencyState.Inconsistent:
					return false;
				case BasesConsistencyState.Consistent:
					return true;
				case BasesConsistencyState.Unknown:
					// Unknown is resolved once: TryEvaluateBasesConsistency replaces it with
					// Consistent or Inconsistent, so later evaluations return without checking
					// again.
					return TryEvaluateBasesConsistency();
				default:
					throw new InvalidEnumValueException(_basesConsistencyState);
			}
		}

		private bool TryEvaluateBasesConsistency()
		{
			// An exception passed to the handler is logged, and the bases then count as
			// inconsistent.
			var areBasesConsistent = CriticalExceptionSafeHandle(
				() => _basesProperties.CheckConsistency(),
				exception =>
				{
					_logger.Log(exception.ToString());
					return false;
				});

			_basesConsistencyState = areBasesConsistent ? BasesConsistencyState.Consistent : BasesConsistencyState.Inconsistent;

			return areBasesConsistent;
		}

		private void RefreshBasesStatus(BasesConsistencyState basesConsistencyState)
		{
			_basesConsistencyState = basesConsistencyState;
			_getAreBasesConsistent.Reset();
			_getAreBasesConsistent.GetValue();
			// Reads the value cached just above. Example: an update with Unknown whose check fails
			// stores Inconsistent and returns false here, so the issue date and blacklist stay as
			// they were.
			if (AreBasesConsistent())
			{
				_getIssueDate.Reset();
				_getIssueDate.GetValue();
				_getBlackListFileNames.Reset();
				_getBlackListFileNames.GetValue();
			}
		}

		[Concurrent]
		private class ConcurrentMemoizer<TResult>
		{
			public ConcurrentMemoizer(Func<TResult> getActualValue)
			{
				_getActualValue = getActualValue;
				Reset();
			}

			public TResult GetValue()
			{
				return _getValue();
			}

			/// <summary>
			/// Installs a getter that computes the value on its first call and then replaces itself
			/// with one returning that stored value, so the source runs once per Reset.
			/// </summary>
			public void Reset()
			{
				_getValue = () =>
				{
					var actualValue = _getActualValue();
					_getValue = () => actualValue;
					return actualValue;
				};
			}

			private Func<TResult> _getValue;
			private readonly Func<TResult> _getActualValue;
		}

		private readonly ConcurrentMemoizer<bool> _getAreBasesConsistent;
		private readonly ConcurrentMemoizer<DateTime> _getIssueDate;
		private readonly ConcurrentMemoizer<IEnumerable<string>> _getBlackListFileNames;

		private readonly IBasesProperties _basesProperties;
		private readonly ISupportInformationLogger _logger;

		private BasesConsistencyState _basesConsistencyState = BasesConsistencyState.Unknown;
	}
}
