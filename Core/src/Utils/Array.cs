namespace Core.Utils
{
  /// <summary>
  /// One shared empty array per element type.
  /// </summary>
  public static class Array<T>
  {
    public static readonly T[] Empty = new T[0];
  }
}
