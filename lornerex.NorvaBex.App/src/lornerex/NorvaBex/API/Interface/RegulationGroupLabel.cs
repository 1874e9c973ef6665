namespace lornerex.NorvaBex.API.Interface;

/// <summary>The label of a regulation group (its name), used as the value of a group's "no limitation" choice.</summary>
internal static class RegulationGroupLabel
{
  public static string GetLabel(this RegulationGroup group) => group.ToString();
}
