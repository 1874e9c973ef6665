/*
 * Declares enums for assertion conditions, implicit-use kinds and targets, and collection access;
 * the three [Flags] enums build composite members by ORing single bits.
 */
using System;

namespace JetBrains.Annotations
{
  public enum AssertionConditionType
  {
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3
  }

  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// Default ORs bits 1, 2 and 4, giving 7.
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8,
  }

  [Flags]
  public enum ImplicitUseTargetFlags
  {
    Default = Itself,
    Itself = 1,
    Members = 2,
    WithMembers = Itself | Members
  }

  [Flags]
  public enum CollectionAccessType
  {
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    /// <summary>
    /// UpdatedContent is 6, so it includes ModifyExistingContent's bit 2 plus bit 4.
    /// </summary>
    UpdatedContent = 6
  }
}
