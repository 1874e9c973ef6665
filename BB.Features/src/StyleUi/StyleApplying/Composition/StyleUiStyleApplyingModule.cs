/*
 * Registers the style-applying services. For each of the text, control and container node types it
 * adds a keyed stylizer and a keyed options converter under the same NodeType key, which the two
 * factories later resolve.
 */
namespace BB.Features.StyleUi.StyleApplying.Composition
{
    using BB.Features.Composition.Infra;

    using Common;

    using Ioc;

    using Modules.Container;
    using Modules.Control;
    using Modules.Text;

    internal class StyleUiStyleApplyingModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IStyleApplier, StyleApplier>();
            container.Register<IStyleConfigConverter, StyleConfigConverter>().InstancePerLifetimeScope();
            container.Register<IStylizerFactory, StylizerFactory>().InstancePerLifetimeScope();
            container.Register<IStylizerOptionsConverterFactory, StylizerOptionsConverterFactory>();

            RegisterModule<TextNodeStylizer, TextStylizerOptionsConverter>(container, NodeType.Text);
            RegisterModule<ControlNodeStylizer, ControlStylizerOptionsConverter>(container, NodeType.Control);
            RegisterModule<ContainerNodeStylizer, ContainerStylizerOptionsConverter>(container, NodeType.Container);
        }

        /// <summary>
        /// A new node type needs its own call here. Without the converter, StyleConfigConverter
        /// leaves the options null; without the stylizer, StyleApplier reports the type as
        /// unsupported.
        /// </summary>
        private static void RegisterModule<TStylizer, TStylizerOptionsConverter>(
            ContainerBuilder container,
            NodeType nodeType)
            where TStylizer : class, Infra.IStylizer
            where TStylizerOptionsConverter : class, Infra.IStylizerOptionsConverter
        {
            container.Register<Infra.IStylizer, TStylizer>().Keyed(nodeType);
            container.Register<Infra.IStylizerOptionsConverter, TStylizerOptionsConverter>().Keyed(nodeType);
        }
    }
}
