/*
 * Extends a background task with a repeat interval in seconds and a continue flag.
 */
namespace weldaVo.IWInterfaces
{
  public interface IWAgentBackgroundRecurringTask : IWAgentBackgroundTask
  {
    int RecurrenceInSeconds { get; set; }

    bool ShouldContinue { get; }
  }
}
