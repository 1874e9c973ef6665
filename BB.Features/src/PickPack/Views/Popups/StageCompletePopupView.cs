/*
 * Builds the stage-complete popup. It exposes stage rewards, picks instruction and card-layout
 * states by stage id and sticker count, and places sticker views into numbered placeholders. The
 * collect button closes the popup. Back is ignored until that button raises appeared. HideAsync
 * plays the hide state of set_complete.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.PickPack.Views.Cards;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Common.Extension;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.PickPack.Views.Popups
{
    internal class StageCompletePopupView : ShareablePopupView, IStageCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        private readonly IControlComponentHolder _setStates;

        private readonly IControlComponentHolder _cardsStates;

        private readonly ContainerNode[] _stickerPlaceholders;

        public StageCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            StageRewards = rootNode.FindAndWrapWithRewardsComponent("event_rewards_ph");

            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("set_complete");
            
            _setStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("instruction_cont");
            
            _cardsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_cont");

            // Placeholders are gathered by name starting at index 1 (card_ph_1, card_ph_2 and so
            // on), and their order decides which sticker view goes where.
            _stickerPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("card_ph_{0}", 1).ToArray();

            var collectButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect");

            HandleCloseButton(collectButton);

            IgnoreBackButton();

            collectButton.AddEventHandler("appeared", e =>
            {
                HandleBackButton();
            });
        }

        public IRewardsComponent StageRewards { get; }

        public void SetStage(int id)
        {
            // The stage id picks the instruction state by name, e.g. id 3 switches
            // instruction_cont to set_3, so the layout needs a state for every id passed.
            _setStates.ToState($"set_{id}");
        }

        public void SetStickers(IReadOnlyList<IAlbumStickerView> views)
        {
            // The layout state comes from the view count, e.g. two stickers select cards_2.
            _cardsStates.ToState($"cards_{views.Count}");

            _stickerPlaceholders.ForEach((n, i) =>
            {
                // The loop runs over placeholders, so views beyond their number are never attached
                // and extra placeholders stay empty; with 4 placeholders and 2 views only the
                // first two get a child.
                if (i < views.Count)
                {
                    n.AddChild(views[i]);
                }
            });
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
