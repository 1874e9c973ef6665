/*
 * Unlocked cell variant for a removable seed. It keeps the shared unlocked layout and base button
 * wiring, switches btn_type to its remove state once at construction, and routes the remove button
 * to DoRemove.
 */
using BB.Assets.Download;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Views
{
    internal class ChefGardenSeedButtonUnlockedRemoveView : ChefGardenSeedButtonUnlockedViewBase<ChefGardenSeedButtonUnlockedRemoveViewModel>
    {
        public ChefGardenSeedButtonUnlockedRemoveView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader)
           : base(rootNode, contentManager, loader)
        {
            var buttonType = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_type");
            buttonType.ToState("remove");

            var removeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_remove");
            removeButton.Clicked += () => Model.DoRemove();

            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_info");
            // The base constructor already hooks this same btn_info button to DoShowInfo, so a
            // click runs both DoShowInfo and DoShowInfoRemove.
            infoButton.Clicked += () => Model.DoShowInfoRemove();
        }
    }
}
