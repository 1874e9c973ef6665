/*
 * An abstract base whose derived types must each supply a read-only Description.
 */
namespace lornerex.NorvaBex.Core {
 internal abstract class Period
 {
  public abstract string Description { get; }
 }
}
