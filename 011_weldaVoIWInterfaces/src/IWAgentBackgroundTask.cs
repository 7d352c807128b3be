/*
 * Base contract for agent background work: a name and an Execute method.
 */
namespace weldaVo.IWInterfaces
{
  public interface IWAgentBackgroundTask
  {
    string Name { get; }

    void Execute();
  }
}
