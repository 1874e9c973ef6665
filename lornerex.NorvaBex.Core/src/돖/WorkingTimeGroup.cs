using lornerex;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;

namespace 돖
{
  /// <summary>
  /// Group picked up by reflection like any direct subclass of 돛.NormGroup.
  /// </summary>
  class WorkingTimeGroup : 돛.NormGroup
  {
    public override string 덷() => d.hb.뎚뎒();

    public override string 돎() => (string) lornerex.NorvaBex.API.Localization.locMessages.grpPracovniDoba;

    public override string 돛() => d.hb.돏();

    public override string 돇() => d.hb.돒돬();

    /// <summary>
    /// Returns 200.0, where the group DriverWorkGroup returns 100.0.
    /// </summary>
    public override double 돖() => 200.0;

    public override bool 뎜() => true;
  }
}
