/*
 * Extends a background task with a delay, given in seconds, before it runs.
 */
namespace weldaVo.IWInterfaces
{
  public interface IWAgentBackgroundRunOnceTask : IWAgentBackgroundTask
  {
    int DelayInSeconds { get; set; }
  }
}
