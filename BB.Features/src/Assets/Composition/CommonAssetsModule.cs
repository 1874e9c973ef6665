/*
 * Registers the shared asset services with the container: the common sounds and fonts views, the
 * DTO converter and the asset commands. The container does not construct the sounds and fonts
 * views itself. It builds them through IUiFactory so they come from their scene resources, and
 * keeps each one as a single shared instance.
 */
using BB.Features.Assets.Commands;
using BB.Features.Assets.Common;
using Ioc;
using BB.Features.Composition.Infra;
using BB.Features.Assets.Dto;
using BB.Assets;

namespace BB.Features.Assets.Composition
{
    class CommonAssetsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            RegisterCommon<ICommonSounds, CommonSounds>(container);
            RegisterCommon<ICommonFonts, CommonFonts>(container);
            container.Register<IAssetDtoConverter, AssetDtoConverter>().SingleInstance();
            container.Register<IRegisterRegulatorBundleCommand, RegisterRegulatorBundleCommand>();
            container.Register<ICreateAssetViewCommand, CreateAssetViewCommand>();
            container.Register<IResolveResourcePathAndRegisterIfNeededCommand, ResolveResourcePathAndRegisterIfNeededCommand>();
            container.Register<IPreloadAssetViewResourceCommand, PreloadAssetViewResourceCommand>();
            container.Register<ICreatePreloadedAssetViewCommand, CreatePreloadedAssetViewCommand>();
        }

        private static void RegisterCommon<TInterface, TClass>(ContainerBuilder container)
            where TClass : TInterface, IContentView
        {
            // The delegate asks IUiFactory for TClass and casts the result to TInterface. The
            // where clause makes the cast valid, and SingleInstance keeps the first result for
            // every later resolve.
            container.RegisterDelegate<TInterface>(r => (TInterface)r.Resolve<IUiFactory>().Create<TClass>()).SingleInstance();
        }
    }
}
