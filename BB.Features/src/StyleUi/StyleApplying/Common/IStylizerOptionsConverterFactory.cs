using BB.Features.StyleUi.StyleApplying.Infra;

namespace BB.Features.StyleUi.StyleApplying.Common
{
    internal interface IStylizerOptionsConverterFactory
    {
        /// <summary>
        /// Tries to create stylizer options converter for <see cref="NodeType"/>
        /// </summary>
        /// <param name="nodeType">Type of node which converter for stylizer should be constructed</param>
        /// <param name="converter">Constructed converter</param>
        /// <returns><c>True</c> if converter could be constructed</returns>
        bool TryCreate(NodeType nodeType, out IStylizerOptionsConverter converter);
    }
}
