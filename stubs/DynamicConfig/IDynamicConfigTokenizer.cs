// Replaces the DynamicConfig library's tokenizer interface (stand-in written from the game's callers).
using System.IO;

namespace DynamicConfig
{
    /// <summary>
    /// Reads config text into a tree: maps as Dictionary&lt;object, object&gt;, lists as
    /// List&lt;object&gt;, scalars as strings (null for an empty value).
    /// </summary>
    public interface IDynamicConfigTokenizer
    {
        object Tokenize(Stream stream);
    }
}
