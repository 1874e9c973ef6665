/*
 * Registers shared UI asset views as singletons that are built through the UI factory on first
 * resolve.
 */
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Composition
{
    internal class CommonAssetsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            RegisterCommon<ICommonSounds, CommonSounds>(container);
            RegisterCommon<ICommonFonts, CommonFonts>(container);
        }

        private static void RegisterCommon<TInterface, TClass>(ContainerBuilder container)
            where TClass : IContentView, TInterface
        {
            // The generic constraint makes TClass both a content view and a TInterface, so the
            // cast cannot fail; SingleInstance keeps one created view for the whole container.
            container.RegisterDelegate(r => (TInterface) r.Resolve<IUiFactory>().Create<TClass>()).SingleInstance();
        }
    }
}
