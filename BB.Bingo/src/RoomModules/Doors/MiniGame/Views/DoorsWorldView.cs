/*
 * Wraps one world's door buttons and drives them by index. The constructor collects the doors
 * once. Buttons exposes that same array, so an index from a pick means the same door in every
 * method here. Each open, chest and highlight method moves one door's node to a named state and
 * returns the task of that change, cancelled by the caller's token.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    /// <summary>
    /// One world of the doors mini game (the scene DoorsPathResolver names world_N): its doors are
    /// the "door_{index}" buttons, each with its own states, value labels and placeholders for what
    /// is found behind it.
    /// </summary>
    public class DoorsWorldView : UiControl, IDoorsWorldView
    {
        private readonly ButtonNode[] _doors;

        public DoorsWorldView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The order of this array, as FindByIndexFormat returns it, defines every door index
            // used below.
            _doors = rootNode.FindByIndexFormat<ButtonNode>("door_{0}").ToArray();
        }

        public IReadOnlyList<ButtonNode> Buttons => _doors;

        /// <summary>
        /// Plays each door's highlight in turn, once, until a pick cancels it.
        /// </summary>
        public async Task HighlightItemsAsync(IFramePulse framePulse, CancellationToken cancellationToken)
        {
            foreach (var door in _doors)
            {
                // Checked before each door, so a cancel between two highlights starts no further
                // one; a cancel during a highlight goes through the token given to ToStateAsync.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                await door.ToStateAsync("highlight", cancellationToken);
            }
        }

        /// <summary>
        /// A multiplier door opens into a different state while a promo is active.
        /// </summary>
        public Task PickMultiplierAsync(int itemIndex, bool isPromoActive, CancellationToken cancellationToken) =>
            _doors[itemIndex].ToStateAsync(isPromoActive ? "open_multiplier_promo" : "open_multiplier", cancellationToken);

        public Task PickPromoChestAsync(int itemIndex, CancellationToken cancellationToken) =>
            _doors[itemIndex].ToStateAsync("open_chest", cancellationToken);

        public Task PickRewardContainerAsync(int itemIndex, CancellationToken cancellationToken) =>
            _doors[itemIndex].ToStateAsync("open_reward_container", cancellationToken);

        public AbstractNode GetPromoChest(int itemIndex) => _doors[itemIndex].FindById<AbstractNode>("chest");

        /// <summary>
        /// Returns the state change as an interval action, so the caller can run it inside its own
        /// sequence.
        /// </summary>
        public AbstractIntervalAction GetPromoChestFlyAction(int itemIndex) => _doors[itemIndex].ChangeStateAndWait("chest_fly");

        /// <summary>
        /// An unpicked door shows what it held; an old value is shown crossed out beside it.
        /// </summary>
        public void SetUnpickedValue(int index, int currentValue, int? oldValue)
        {
            _doors[index].FindById<AbstractTextRendererNode>("value").SetText(currentValue.ToString());
            var oldText = _doors[index].FindById<AbstractTextRendererNode>("value_old");
            if (oldValue.HasValue)
            {
                oldText.SetText(oldValue.Value.ToString());
            }

            // Visibility is set on both paths: with no old value, a label filled by an earlier
            // call is hidden but keeps its text.
            oldText.Visible = oldValue.HasValue;
        }

        public void DisableHover()
        {
            // Both hover and touch are switched off for every door, so no door reacts to input
            // afterwards.
            foreach (var door in _doors)
            {
                door.Hover = false;
                door.AcceptTouch = false;
            }
        }

        public ContainerNode GetPickedMultiplierPlaceholder(int index) => _doors[index].FindById<ContainerNode>("multiplier_ph");

        public ContainerNode GetPickedRewardContainerPlaceholder(int index) => _doors[index].FindById<ContainerNode>("reward_container_ph");

        /// <summary>
        /// All given doors open in parallel, and the task ends when the last one does; an empty
        /// list completes at once.
        /// </summary>
        public Task OpenUnpickedAsync(IReadOnlyList<int> unpickedIndexes, CancellationToken cancellationToken) =>
            Task.WhenAll(unpickedIndexes.Select(index => _doors[index].ToStateAsync("open_unpicked", cancellationToken)));
    }
}
