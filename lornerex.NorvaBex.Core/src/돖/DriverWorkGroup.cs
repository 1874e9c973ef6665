namespace 돖
{
  /// <summary>
  /// Group registered automatically because it derives directly from 돛.NormGroup.
  /// </summary>
  class DriverWorkGroup : 돛.NormGroup
  {
    public override string 덷() => d.hb.뎚뎌();

    public override string 돎() => (string) lornerex.NorvaBex.API.Localization.locMessages.grpPraceRidice;

    public override string 돛() => d.hb.뎚뎗();

    public override string 돇() => d.hb.돒뎽();

    /// <summary>
    /// Returns 100.0, where the group WorkingTimeGroup returns 200.0.
    /// </summary>
    public override double 돖() => 100.0;

    public override bool 뎜() => true;
  }
}
