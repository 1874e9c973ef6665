/*
 * Turns queued island animation events into one cancellable Flow of named tasks that animate the
 * islands scroll view. BuildAnimationFlow takes the events from the holder and maps each star,
 * city-unlock and milestone event to one of the private static Show methods. It then returns the
 * Flow for the caller to run. The Show methods read island and city indices from the event and
 * drive the views found through view.Islands. Each one therefore assumes those indices are valid
 * for the current scroll view.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using BB.App.Facelift.World.Islands.Views;
using BB.Features.Facelift.World.Islands.Animations;
using BB.Features.Facelift.World.Islands.Milestones.Models;

namespace BB.App.Facelift.World.Islands
{
    internal class IslandsAnimationBuilder : IIslandsAnimationBuilder
    {
        private readonly IIslandsAnimationEventsHolder _animationEventsHolder;

        public IslandsAnimationBuilder(IIslandsAnimationEventsHolder animationEventsHolder)
        {
            _animationEventsHolder = animationEventsHolder;
        }

        /// <summary>
        /// Events come from DequeEvents and tasks are added in that order, one per recognised
        /// event; an event that matches none of the three types adds nothing. Each lambda captures
        /// the pattern variable of its own iteration, so every task animates its own event and not
        /// the last one.
        /// </summary>
        public Flow BuildAnimationFlow(IIslandsScrollView view, CancellationToken token)
        {
            var flow = new Flow(token, "Unlock Flow");
            foreach (var animationEvent in _animationEventsHolder.DequeEvents())
            {
                if (animationEvent is StarAnimationEvent starEvent)
                {
                    flow.WithTask(() => ShowStarAsync(starEvent, view), "Star");
                }

                if (animationEvent is CityUnlockAnimationEvent unlockEvent)
                {
                    // An unlock that opens a new island also needs the bridge, clouds, city reset
                    // and milestone steps, so it goes to ShowUnlockIslandAsync; otherwise the
                    // shorter ShowUnlockAsync, which skips those steps, is used.
                    if (unlockEvent.IslandUnlocked)
                    {
                        flow.WithTask(() => ShowUnlockIslandAsync(unlockEvent, view), "Island");
                    }
                    else
                    {
                        flow.WithTask(() => ShowUnlockAsync(unlockEvent, view), "City");
                    }
                }

                if (animationEvent is MilestoneAnimationEvent milestoneEvent)
                {
                    flow.WithTask(() => ShowMilestoneProgressAsync(milestoneEvent, view), "Milestone");
                }
            }

            return flow;
        }

        /// <summary>
        /// Updates the island's milestone view synchronously and returns an already completed task,
        /// so it fits into the Flow without waiting. A completed milestone only switches to its
        /// completed state; otherwise both the objective and the progress range are refreshed.
        /// </summary>
        private static Task ShowMilestoneProgressAsync(MilestoneAnimationEvent e, IIslandsScrollView view)
        {
            var milestoneView = view.Islands[e.Island.Index].Milestone;
            IslandMilestoneViewModel viewModel = e.ViewModel;
            if (viewModel.Completed)
            {
                milestoneView.SetCompleted();
            }
            else
            {
                milestoneView.SetObjective(viewModel.Objective, viewModel.ReadyToCollect);
                milestoneView.SetProgress(viewModel.MinProgress, viewModel.CurrentProgress, viewModel.MaxProgress);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Moves the unlock key from a city on the previous island to a city on the newly unlocked
        /// island, opening that island on the way.
        /// </summary>
        private static async Task ShowUnlockIslandAsync(CityUnlockAnimationEvent e, IIslandsScrollView view)
        {
            var unlockedIslandView = view.Islands[e.Island.Index];
            var unlockedCityControl = unlockedIslandView.Cities[e.CityIndex];
            var islandView = view.Islands[e.PreviousIsland.Index];
            var cityControl = islandView.Cities[e.PreviousCityIndex];
            // Both points are taken in scroll view coordinates, so the difference is the key's
            // travel vector; e.g. an origin of (300, 200) and a destination of (1100, 150) give an
            // offset of (800, -50).
            var offset = unlockedCityControl.GetKeyDestination(view) - cityControl.GetKeyOrigin(view);

            // The focus on the source city and the ready-to-unlock animation are each awaited
            // before anything on the new island changes.
            await view.FocusOnNodeAsync(cityControl.FocusNode, -1f);

            await cityControl.ShowReadyToUnlockAsync();

            islandView.Bridge.Lower();
            unlockedIslandView.HideCloudsAnimated();

            // Every city of the new island is reset to zero stars and locked, and the steps below
            // then unlock only the target city.
            foreach (var c in unlockedIslandView.Cities)
            {
                c.SetStarsAmount(0);
                c.SetLocked();
            }

            unlockedIslandView.SetMilestoneVisibility(true);

            // The padlock animation is started here but awaited only after the key has moved, so
            // the two play together; the camera pan uses the key move duration so it keeps pace
            // with the key.
            var padlockTask = unlockedCityControl.ShowPadlockAppearanceAsync();
            view.FocusOnNode(unlockedCityControl.FocusNode, cityControl.GetKeyMoveDuration());
            await cityControl.MoveKeyAsync(offset);
            cityControl.HideUnlockKey();

            await padlockTask;

            // The highlight passes from the source city to the unlocked one only after both the
            // key and the padlock animations have finished.
            cityControl.HideHighlight();
            unlockedCityControl.SetUnlocked();
            unlockedCityControl.ShowHighlight();
            unlockedCityControl.ShowStarAppearance(0);
            unlockedCityControl.ShowUnlockKeyAppearance();

            // Finally the camera frames the whole new island instead of the single city.
            view.FocusOnNode(unlockedIslandView.FocusNode, -1f);
        }

        /// <summary>
        /// Same key hand-over as ShowUnlockIslandAsync, without the bridge, clouds, city reset and
        /// milestone steps, and it ends with the focus still on the unlocked city.
        /// </summary>
        private static async Task ShowUnlockAsync(CityUnlockAnimationEvent e, IIslandsScrollView view)
        {
            var unlockedCityControl = view.Islands[e.Island.Index].Cities[e.CityIndex];
            var cityControl = view.Islands[e.PreviousIsland.Index].Cities[e.PreviousCityIndex];
            var offset = unlockedCityControl.GetKeyDestination(view) - cityControl.GetKeyOrigin(view);
            await view.FocusOnNodeAsync(cityControl.FocusNode, -1f);

            await cityControl.ShowReadyToUnlockAsync();

            var padlockTask = unlockedCityControl.ShowPadlockAppearanceAsync();
            view.FocusOnNode(unlockedCityControl.FocusNode, cityControl.GetKeyMoveDuration());
            await cityControl.MoveKeyAsync(offset);
            cityControl.HideUnlockKey();

            await padlockTask;

            cityControl.HideHighlight();
            unlockedCityControl.SetUnlocked();
            unlockedCityControl.ShowHighlight();
            unlockedCityControl.ShowStarAppearance(0);
            unlockedCityControl.ShowUnlockKeyAppearance();
        }

        private static Task ShowStarAsync(StarAnimationEvent e, IIslandsScrollView view)
        {
            var islandView = view.Islands[e.Island.Index];
            var cityControl = islandView.Cities[e.CityIndex];
            // The offset runs from the star's slot on the city to the star slot of the island's
            // milestone, both taken relative to the island view, so the star travels from the city
            // to the milestone.
            var offset = islandView.Milestone.GetStarPlaceholder(islandView) - cityControl.GetStarPlaceholderPosition(e.StarIndex, islandView);

            // The appearance and the movement run in parallel, and the returned task completes
            // when both do.
            return Task.WhenAll(
                cityControl.ShowStarAppearanceAsync(e.StarIndex),
                cityControl.MoveStarAsync(e.StarIndex, offset));
        }
    }
}
