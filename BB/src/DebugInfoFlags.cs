/*
 * Exposes one process-wide static flag for debug information.
 */
namespace BB
{
  public class DebugInfoFlags
  {
    /// <summary>
    /// Defaults to false; being public and static, any code can change it.
    /// </summary>
    public static bool DebugInfoEnabled;
  }
}
