/*
 * Resolves the options converter registered for a node type, under the same key the stylizer
 * factory uses, so a DTO's options become the model type its stylizer expects.
 */
using BB.Features.StyleUi.StyleApplying.Infra;
using BB.Features.StyleUi.StyleApplying.Modules.Container;
using BB.Features.StyleUi.StyleApplying.Modules.Control;
using BB.Features.StyleUi.StyleApplying.Modules.Text;
using Ioc;

namespace BB.Features.StyleUi.StyleApplying.Common
{
    internal class StylizerOptionsConverterFactory : IStylizerOptionsConverterFactory
    {
        private readonly IContainer _container;

        public StylizerOptionsConverterFactory(IContainer container)
        {
            _container = container;
        }

        public bool TryCreate(NodeType nodeType, out IStylizerOptionsConverter converter)
        {
            converter = _container.TryResolveKeyed<IStylizerOptionsConverter>(nodeType);
            // False when no converter is keyed to nodeType.
            return converter != null;
        }
    }
}
