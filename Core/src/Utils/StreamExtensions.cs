using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Core.Utils
{
  public static class StreamExtensions
  {
    /// <summary>
    /// Copies the rest of the stream into the destination in large blocks.
    /// </summary>
    public static Task FastCopyToAsync(this Stream source, Stream destination, CancellationToken token)
    {
      return source.CopyToAsync(destination, 81920, token);
    }
  }
}
