/*
 * Plain unlocked seed cell. Beyond the shared base wiring, it only chooses the btn_type state on
 * each bind: plant_disabled for view-only models and plant for all others.
 */
using BB.Assets.Download;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Views
{
    internal class ChefGardenSeedButtonUnlockedView : ChefGardenSeedButtonUnlockedViewBase<ChefGardenSeedButtonUnlockedViewModel>
    {
        private readonly IControlComponentHolder _unlockedButtonType;

        public ChefGardenSeedButtonUnlockedView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
            : base(rootNode, contentManager, loader)
        {
            _unlockedButtonType = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_type");
        }

        public override void SetData(ChefGardenSeedButtonUnlockedViewModel model, int tag = 0)
        {
            base.SetData(model, tag);

            // Set on every SetData rather than once in the constructor, because the same view can
            // be bound to models of different types.
            _unlockedButtonType.ToState(model.ModelType == ChefGardenSeedButtonUnlockedViewModelType.ViewOnly
                ? "plant_disabled"
                : "plant");
        }
    }
}
