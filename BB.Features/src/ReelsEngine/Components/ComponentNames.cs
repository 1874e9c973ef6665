/*
 * Shared string keys that the systems use to register, add, remove and look up entity components,
 * so one system's writes become another system's filters. For example, BrakingSystem.StopEntity
 * adds BrakingCalculationInfo, and BrakingCalculationSystem consumes it and replaces it with
 * BrakingInterpolate, FinalPosition and related components. The string value is the key, not the
 * field name, as CalculationReadyFlag and StickyFlag show.
 */
namespace BB.Features.ReelsEngine.Components
{
  public static class ComponentNames
  {
    public static readonly string Velocity = "Velocity";
    public static readonly string Position = "Position";
    public static readonly string ReelIndex = "ReelIndex";
    public static readonly string LineIndex = "LineIndex";
    public static readonly string DrawableIndex = "DrawableIndex";
    public static readonly string FinalPosition = "FinalPosition";
    public static readonly string PositionInReel = "PositionInReel";
    /// <summary>
    /// Holds an int that PortalSystem writes every frame: 1 or -1 when the entity wrapped,
    /// otherwise 0.
    /// </summary>
    public static readonly string RelocatedFlag = "RelocatedFlag";
    public static readonly string AccelerationInterpolate = "AccelerationInterpolate";
    public static readonly string BrakingInterpolate = "BrakingInterpolate";
    public static readonly string BrakingCalculationInfo = "BrakingCalculationInfo";
    public static readonly string BeforeStarting = "BeforeStarting";
    public static readonly string AfterBraking = "AfterBraking";
    public static readonly string ProcessAnimation = "ProcessAnimation";
    public static readonly string DrawAnimation = "DrawAnimation";
    public static readonly string EnumerationIndex = "EnumerationIndex";
    public static readonly string CalculationReadyFlag = "CalculationReady";
    public static readonly string Visible = "Visible";
    public static readonly string FinalEnumerationIndex = "FinalEnumerationIndex";
    public static readonly string MaxVelocity = "MaxVelocity";
    public static readonly string Cached = "Cached";
    public static readonly string StickyFlag = "Sticky";
  }
}
