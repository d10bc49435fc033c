/*
 * Three-state outcome of a consistency check; Unknown is the default value.
 */
namespace Enterprise.Common.Licensing
{
    public enum BasesConsistencyState
    {
        Unknown,
        Consistent,
        Inconsistent,
    }
}
