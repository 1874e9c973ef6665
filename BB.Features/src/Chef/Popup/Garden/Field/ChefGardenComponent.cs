/*
 * Runs the garden field's unlock, resize and harvest-ready animations on top of the spot views and
 * placeholders kept by the base class. ShowJustUnlockedSpotsAsync drains JustUnlockedSpots,
 * playing unlock animations for each newly opened position at once. The field layout is switched
 * through the "spots_type" state holder. GetReadyAction returns a deferred action chain that swaps
 * a spot's view for a ready view and only rewrites the Spots entry when the chain is run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using BB.Assets;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenComponent : ChefGardenComponentBase
    {
        private readonly IControlComponentHolder _spotsType;

        public ChefGardenComponent(ContainerNode rootNode, UI.InputManager inputManager) : base(rootNode, inputManager) =>
            _spotsType = rootNode.FindByIdAndVerify<IControlComponentHolder>("spots_type");

        /// <summary>
        /// For each just-unlocked position, any empty view already in Spots is put into its
        /// placeholder and starts its unlock animation alongside the locked view's animation. The
        /// returned task completes when all of them finish.
        /// </summary>
        public override Task ShowJustUnlockedSpotsAsync()
        {
            var tasks = new List<Task>();
            foreach (var unlockedSpot in JustUnlockedSpots)
            {
                var position = unlockedSpot.Key;
                if (Spots.TryGetValue(position, out var existedSpot))
                {
                    if (existedSpot is IChefGardenEmptySpotView emptySpotView)
                    {
                        SpotPlaceholders[position].AddChild(emptySpotView);
                        tasks.Add(emptySpotView.UnlockAsync());
                    }
                }

                // The locked view is animated whether or not an empty view exists for the
                // position, and it is removed from the placeholder only after its animation ends.
                tasks.Add(UnlockSpotAsync(unlockedSpot.Value, position));
            }

            // Cleared after all tasks have started, so a later call does not replay the same
            // positions.
            JustUnlockedSpots.Clear();

            return Task.WhenAll(tasks);
        }

        /// <summary>
        /// The state name comes from the spot count, so a field of 9 spots switches to "spots_9".
        /// </summary>
        public override void SetFieldSize(IReadOnlyList<ChefGardenSpot> spots) => _spotsType.ToState($"spots_{spots.Count}");

        public override Task PlaySecretSpotsAppearingAsync() => _spotsType.ToStateAsync("spots_12_appear");

        /// <summary>
        /// With an existing planted view, the sequence is: water to maximum, then fade the planted
        /// view out while the ready view fades in, then remove the old view. Any other existing
        /// view is simply replaced by the ready view's appear animation. The ready view is reset to
        /// empty and added last so it draws above the old view.
        /// </summary>
        public override AbstractAction GetReadyAction(IChefGardenReadySpotView readySpotView, ChefGardenReadySpot readySpot)
        {
            var actions = new List<AbstractAction>();
            if (Spots.TryGetValue(readySpot.Position, out var spotView))
            {
                readySpotView.ToEmpty();
                SpotPlaceholders[readySpot.Position].AddChildAsLast(readySpotView);

                if (spotView is IChefGardenPlantedSpotView plantedSpotView)
                    actions.Add(new Sequence(plantedSpotView.GetWaterToMaximumAmountAction(),
                        new Parallel(plantedSpotView.GetDisappearAction(), readySpotView.GetAppearAction())));
                else
                    actions.Add(readySpotView.GetAppearAction());

                actions.Add(new FuncAction(() => SpotPlaceholders[readySpot.Position].RemoveChild(spotView, ComponentRemoveMode.DelayedAndDilate)));
            }

            // Appended even when the position had no view, so the ready view is always registered.
            // It is registered only when the sequence reaches this step.
            actions.Add(new FuncAction(() => Spots[readySpot.Position] = readySpotView));

            return new Sequence(actions);
        }

        /// <summary>
        /// Positions still waiting in JustUnlockedSpots report false here;
        /// ShowJustUnlockedSpotsAsync adds their empty views itself.
        /// </summary>
        protected override bool ShouldAddSpotInPlaceholder(int position) => JustUnlockedSpots.ContainsKey(position) == false;

        private async Task UnlockSpotAsync(IChefGardenLockedSpotView lockedSpotView, int position)
        {
            await lockedSpotView.UnlockAsync();
            SpotPlaceholders[position].RemoveChild(lockedSpotView, ComponentRemoveMode.DelayedAndDilate);
        }
    }
}
