// Replaces the DynamicConfig library's factory (stand-in written from the game's callers).
using System.IO;

namespace DynamicConfig
{
    public static class DynamicConfigFactory
    {
        /// <summary>
        /// Reads the whole stream with the tokenizer; the config holds the values as read until
        /// Build is called.
        /// </summary>
        public static IDynamicConfig CreateConfig(IDynamicConfigTokenizer tokenizer, Stream stream)
        {
            return new TreeDynamicConfig(tokenizer.Tokenize(stream));
        }
    }
}
