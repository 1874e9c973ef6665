/*
 * One mini-game world of items: it exposes its buttons, highlights items, and plays the pick for a
 * multiplier, promo chest or reward container at an item index before opening the unpicked items.
 * It also hands out the promo chest node and its fly action and the placeholders for picked
 * multipliers and reward containers, so another object can animate them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Validation;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public interface IDoorsWorldView : IContentView
    {
        IReadOnlyList<ButtonNode> Buttons { get; }

        [ContentUsage(IsScriptable = true)]
        Task HighlightItemsAsync(IFramePulse framePulse, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// The promo flag lets the pick look differ when a promo is active, matching the flag given
        /// to IDoorsMultiplierView.Init.
        /// </summary>
        [ContentUsage(IsScriptable = true)]
        Task PickMultiplierAsync(int itemIndex, bool isPromoActive, System.Threading.CancellationToken cancellationToken);

        [ContentUsage(IsScriptable = true)]
        Task PickPromoChestAsync(int itemIndex, System.Threading.CancellationToken cancellationToken);

        [ContentUsage(IsScriptable = true)]
        Task PickRewardContainerAsync(int itemIndex, System.Threading.CancellationToken cancellationToken);
        
        AbstractNode GetPromoChest(int itemIndex);
        AbstractIntervalAction GetPromoChestFlyAction(int itemIndex);

        /// <summary>
        /// oldValue is nullable, so a value can be set with no previous one to compare with.
        /// </summary>
        [ContentUsage(IsEnabled = true)]
        void SetUnpickedValue(int index, int currentValue, int? oldValue);

        [ContentUsage(IsEnabled = true)]
        void DisableHover();

        ContainerNode GetPickedMultiplierPlaceholder(int index);
        ContainerNode GetPickedRewardContainerPlaceholder(int index);

        /// <summary>
        /// Receives the indexes of the items left closed as a read-only list.
        /// </summary>
        [ContentUsage(IsScriptable = true)]
        Task OpenUnpickedAsync(IReadOnlyList<int> unpickedIndexes, System.Threading.CancellationToken cancellationToken);
    }
}
