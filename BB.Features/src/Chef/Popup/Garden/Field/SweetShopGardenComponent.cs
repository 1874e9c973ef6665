/*
 * Sweet-shop layout of the garden field, built on the shared garden base. Spot size and unlock
 * animations are driven by named states on one state holder. Newly unlocked spots are animated in
 * position order. A request for the secret spots' appearance only sets a flag, and that flag is
 * used up by the next unlock sequence that includes the first secret spot. Ready and watering
 * actions come back as sequences for the caller to run, and some of their scene changes happen
 * while they are being built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class SweetShopGardenComponent
        : ChefGardenComponentBase, ISweetShopGardenComponent
    {
        /// <summary>
        /// Position of the first spot in the secret category; its unlock is the one that can be
        /// preceded by the secret-spots appearance.
        /// </summary>
        private const int FirstSecretCategorySpotPosition = 10;
        private readonly IControlComponentHolder _spotsStates;

        /// <summary>
        /// Set by PlaySecretSpotsAppearingAsync and cleared once the appearance has been put into
        /// an unlock sequence, so it plays at most once per request.
        /// </summary>
        private bool _shouldPlaySecretSpotsAppearing;

        public SweetShopGardenComponent(ContainerNode rootNode, InputManager inputManager)
            : base(rootNode, inputManager)
        {
            _spotsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("spots_states");
        }

        /// <summary>
        /// For example, with spots 11 and 10 just unlocked and the flag set, the sequence is
        /// spots_12_appear, unlock_spot_10, static_spot_10, unlock_spot_11, static_spot_11.
        /// </summary>
        public override Task ShowJustUnlockedSpotsAsync()
        {
            if (!JustUnlockedSpots.Any())
            {
                return Task.CompletedTask;
            }

            var unlockActions = JustUnlockedSpots
                .OrderBy(s => s.Key)
                .SelectArray(GetSpotUnlockAction);

            // The actions are built before the collection is cleared, so a later call finds
            // nothing and returns a completed task.
            JustUnlockedSpots.Clear();

            return new Sequence(unlockActions).StartActionAsync(_spotsStates.FramePulse);
        }

        /// <summary>
        /// Returns a zero-length action when no view is at that position or the view is not a
        /// sweet-shop planted spot, so callers can always put the result into a sequence.
        /// </summary>
        public AbstractAction GetAnimatePlantedSpotWateringAction(
            ChefGardenPlantedSpot spot,
            IContentView ingredientView,
            bool isWateringMultiplierEnabled,
            ChefGardenUiConfig config)
        {
            return Spots.TryGetValue(spot.Position, out var spotView)
                   && spotView is ISweetShopGardenPlantedSpotView plantedSweetShopSpotView
                ? plantedSweetShopSpotView.GetWaterAction(spot, ingredientView, isWateringMultiplierEnabled, config)
                : new EmptyIntervalAction(0f);
        }

        /// <summary>
        /// Only non-locked spots count: eight spots with three locked give the state
        /// "static_spot_5".
        /// </summary>
        public override void SetFieldSize(IReadOnlyList<ChefGardenSpot> spots)
        {
            var staticSpotsCount = spots.Count(s => !(s is ChefGardenLockedSpot));

            _spotsStates.ToState(
                $"static_spot_{staticSpotsCount}");
        }

        /// <summary>
        /// The ready view is reset and added to the placeholder at once, while showing it,
        /// disposing the old view and recording it in Spots happen when the sequence runs.
        /// </summary>
        public override AbstractAction GetReadyAction(
            IChefGardenReadySpotView readySpotView,
            ChefGardenReadySpot readySpot)
        {
            var actions = new List<AbstractAction>();

            if (Spots.TryGetValue(readySpot.Position, out var spotView))
            {
                readySpotView.ToEmpty();
                SpotPlaceholders[readySpot.Position].AddChildAsLast(readySpotView);

                // A planted spot switches straight to the static ready look, and any other
                // previous view gets the appear animation.
                actions.Add(
                    spotView is ISweetShopGardenPlantedSpotView
                        ? new FuncAction(readySpotView.ToStatic)
                        : readySpotView.GetAppearAction());

                actions.Add(new FuncAction(() => SpotPlaceholders[readySpot.Position]
                    .RemoveChild(spotView, ComponentRemoveMode.Dispose)));
            }

            // Runs even when no view was at that position, so the ready view is always recorded
            // for later lookups.
            actions.Add(new FuncAction(() => Spots[readySpot.Position] = readySpotView));

            return new Sequence(actions);
        }

        /// <summary>
        /// Plays nothing by itself; it only marks the next unlock of the first secret spot.
        /// </summary>
        public override Task PlaySecretSpotsAppearingAsync()
        {
            _shouldPlaySecretSpotsAppearing = true;

            return Task.CompletedTask;
        }

        protected override bool ShouldAddSpotInPlaceholder(int position)
        {
            return true;
        }

        /// <summary>
        /// The locked view is detached, not disposed, as soon as the action is built, before any
        /// animation runs.
        /// </summary>
        private AbstractAction GetSpotUnlockAction(KeyValuePair<int, IChefGardenLockedSpotView> spot)
        {
            var spotPosition = spot.Key;

            SpotPlaceholders[spotPosition].RemoveChild(spot.Value, ComponentRemoveMode.Detach);

            var spotAction = new Sequence(
                _spotsStates.ChangeStateAndWait($"unlock_spot_{spot.Key}"),
                _spotsStates.ChangeStateAndWait($"static_spot_{spot.Key}"));

            if (_shouldPlaySecretSpotsAppearing && spot.Key == FirstSecretCategorySpotPosition)
            {
                _shouldPlaySecretSpotsAppearing = false;
                return new Sequence(
                    _spotsStates.ChangeStateAndWait("spots_12_appear"),
                    spotAction);
            }

            return spotAction;
        }
    }
}
