// Replaces the DynamicConfig library's YAML tokenizer (stand-in over the YamlDotNet package).
using System.IO;
using DynamicConfig;
using YamlDotNet.Serialization;

namespace DynamicConfigTokenizer.YML
{
    public class YmlDynamicConfigTokenizer : IDynamicConfigTokenizer
    {
        public object Tokenize(Stream stream)
        {
            using (var reader = new StreamReader(stream)) {
                return new DeserializerBuilder().Build().Deserialize<object>(reader);
            }
        }
    }
}
