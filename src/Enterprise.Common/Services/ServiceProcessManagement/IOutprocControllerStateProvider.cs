/*
 * Reports whether the controller is shutting down.
 */
namespace Enterprise.Common.Services.ServiceProcessManagement
{
    public interface IOutprocControllerStateProvider
    {
        bool IsShuttingDown { get; }
    }
}
