using System;

namespace Core.Settings
{
  /// <summary>
  /// Where a persisted setting is kept.
  /// </summary>
  public enum PersistTargets
  {
    File
  }

  /// <summary>
  /// Marks a settings property whose value is persisted to the given target.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public class PersistAttribute : Attribute
  {
    public PersistAttribute(PersistTargets targets)
    {
      Targets = targets;
    }

    public PersistTargets Targets { get; }
  }
}
