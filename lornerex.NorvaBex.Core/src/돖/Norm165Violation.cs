namespace 돖
{
  /// <summary>
  /// Abstract, so the violation type loader skips it and registers only its concrete subclasses.
  /// </summary>
  abstract class Norm165Violation : 돛.Finding
  {
    public override string 뎛() => (string) lornerex.NorvaBex.API.Localization.locMessages.n_165_norma;

    /// <summary>
    /// Every violation type built on this base reports the same code as norm Norm165.
    /// </summary>
    public override string 돏() => d.hb.돒델();
  }
}
