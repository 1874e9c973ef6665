/*
 * Extends the Shogun view, keeping its icon shuffle, and adds a way to mark a round's winning
 * item.
 */
using ContentSystem.Scenes;

using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

using Monosyne.Utils;

using BB.MonosyneExt.Utils;

using BB.Features.Assets.Common;

using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;

using BB.Slots.Features.PickGames.ScatterGame.Common.Models;

using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;

using BB.Utils;

namespace BB.Slots.Features.PickGames.ScatterGame.Whodunit.Views
{
    internal class WhodunitScatterView : ShogunScatterView, IWhodunitScatterView
    {
        public WhodunitScatterView(ContainerNode root, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(root, contentManager, commonSounds)
        {
        }

        public void SetWinningItem(int roundIndex, int itemIndex)
        {
            // The container id and the state name are built from the indices: round 1, item 4
            // selects the "item_4" state of "round_1_items".
            var roundContainer = Content.FindById<IControlComponentHolder>($"round_{roundIndex}_items");
            roundContainer.ToState($"item_{itemIndex}");
        }
    }
}
