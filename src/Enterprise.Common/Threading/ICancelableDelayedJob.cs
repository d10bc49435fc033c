/*
 * Handle for a started job that offers a BlockingCancel call.
 */
namespace Enterprise.Common.Threading
{
    public interface ICancelableDelayedJob
    {
        void BlockingCancel();
    }
}
