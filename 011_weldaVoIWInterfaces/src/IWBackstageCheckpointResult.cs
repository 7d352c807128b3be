namespace weldaVo.IWInterfaces
{
  /// <summary>
  /// This class inherits all the properties from <see cref="T:IWFeatureCheckpointResult"/>. In addition, it also provides the
  /// IWFolder / IWMatter <see cref="P:ReturnedObjects"/> collection.
  /// </summary>
  public interface IWBackstageCheckpointResult : IWFeatureCheckpointResult
  {
    /// <summary>
    /// Indicates the list of Matters and / or Folders that were returned or downloaded by the feature.
    /// </summary>
    IWObjects ReturnedObjects { get; }
  }
}
