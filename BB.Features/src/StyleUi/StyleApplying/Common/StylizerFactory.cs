/*
 * Resolves the stylizer for a node type from the container, keyed by NodeType. False means nothing
 * was registered under that key.
 */
namespace BB.Features.StyleUi.StyleApplying.Common
{
    using Infra;
    using Ioc;

    internal class StylizerFactory : IStylizerFactory
    {
        private readonly IContainer _container;

        public StylizerFactory(IContainer container)
        {
            _container = container;
        }

        public bool TryCreate(NodeType nodeType, out IStylizer stylizer)
        {
            stylizer = _container.TryResolveKeyed<IStylizer>(nodeType);
            return stylizer != null;
        }
    }
}
