/*
 * Runs the header bar for tier and lap progress. SetData refreshes the lap text on every call, and
 * refreshes the tier label, last-round badge and map state only when the tier number differs from
 * the previously stored model. IncreaseLapAsync shows the value from IncreaseLap, awaits the
 * "anim" state of "reward_value_anim", and then, unless cancelled, shows the model's Value and
 * plays confetti on a tier change. Map button clicks are forwarded through MapClicked. The two
 * reward containers are wrapped as IRewardsComponent instances for callers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Common.Extension;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.DiceMetaChallange.Minigame.Views.Components.TiersBar
{
    internal class TiersBarComponent : ITiersBarComponent
    {
        private readonly AbstractTextRendererNode _roundText;
        private readonly AbstractTextRendererNode _lapText;

        private readonly IControlComponentHolder _levelRewardsStates;

        private readonly IControlComponentHolder _lastRoundBadgeStates;
        private readonly IControlComponentHolder _roundCompleteAnimNode;
        private readonly IControlComponentHolder _confetti;
        private readonly IControlComponentHolder _progressionMapHolder;
        private readonly IControlComponentHolder _tierBarHeaderStates;
        private readonly AbstractButtonNode _mapButton;
        private readonly AbstractTextRendererNode _roundLapsCountText;
        private DiceMetaMinigameModel _model;

        public TiersBarComponent(AbstractNode componentRootNode)
        {
            _roundText = componentRootNode.FindById<AbstractTextRendererNode>("tf_round");
            _lapText = componentRootNode.FindById<AbstractTextRendererNode>("tf_lap");
            _lastRoundBadgeStates = componentRootNode.FindById<IControlComponentHolder>("last_round_badge");
            _mapButton = componentRootNode.FindById<AbstractButtonNode>("btn_dashboard_map");
            // The lambda reads MapClicked at click time, so handlers subscribed after construction
            // are still reached.
            _mapButton.Clicked += () =>
            {
                MapClicked();
            };
            _roundCompleteAnimNode =
                componentRootNode.FindById<IControlComponentHolder>("reward_value_anim");
            _confetti = componentRootNode.FindById<IControlComponentHolder>("confetti");
            _progressionMapHolder =
                componentRootNode.FindById<IControlComponentHolder>("progression_map_dashboard");
            _tierBarHeaderStates =
                componentRootNode.FindById<IControlComponentHolder>("instruction");
            // The count text sits inside the same "instruction" node whose states are switched in
            // SetRoundData.
            _roundLapsCountText =
                componentRootNode.FindById<ContainerNode>("instruction")
                    .FindById<AbstractTextRendererNode>("value_tf");

            // The same "event_reward_cont" node is also wrapped as EventRewardsComponent below.
            // Both objects act on that one node.
            _levelRewardsStates = componentRootNode.FindById<IControlComponentHolder>("event_reward_cont");

            EventRewardsComponent =
                componentRootNode.FindAndWrapWithRewardsComponent("event_reward_cont");
            RoundRewardsComponent =
                componentRootNode.FindAndWrapWithRewardsComponent("round_reward_cont");
        }

        public IRewardsComponent EventRewardsComponent { get; }
        public IRewardsComponent RoundRewardsComponent { get; }

        public event Action MapClicked = () => { };

        public void SetData(DiceMetaMinigameModel model)
        {
            // True only when a previous model exists and its tier number equals the new one. On
            // the first call _model is null, so the lifted comparison is false and the full
            // refresh runs. For example, previous tier 2 and new tier 2 gives true, so the method
            // returns after the lap text; new tier 3 gives false, so everything is refreshed.
            var isNewTier = _model?.TiersProgress.CurrentTierNumber == model.TiersProgress.CurrentTierNumber;
            _model = model;
            // This runs before the early return, so the lap text is updated on every call.
            SetRoundData(model.TiersProgress.Value, model.TiersProgress.Max);

            if (isNewTier)
                return;


            SetTierData(model);
            // This method never reverses these two states when the flag is false; they stay as
            // previously set.
            if (model.LastPrimaryMissionCompleted)
            {
                _levelRewardsStates.ToState("disable");
                _lastRoundBadgeStates.ToState("show");
            }

            SetMapProgress(model);
        }

        public async Task IncreaseLapAsync(TiersProgressModel tiersProgress, bool tierChanged,
            CancellationToken stopToken)
        {
            // The value returned by IncreaseLap is displayed while the fly animation plays. The
            // model's Value is shown again only after the animation finishes.
            SetRoundData(tiersProgress.IncreaseLap(), tiersProgress.Max);
            await FlyFromFinishLineAsync();
            // On cancellation the IncreaseLap value stays on screen and no confetti plays.
            if (stopToken.IsCancellationRequested) 
                return;

            SetRoundData(tiersProgress.Value, tiersProgress.Max);
            if (tierChanged)
            {
                _confetti.ToState("play");
            }
        }

        public void EnableMapButton()
        {
            _mapButton.Disabled = false;
        }

        public void DisableMapButton()
        {
            _mapButton.Disabled = true;
        }

        public void HideConfetti()
        {
            _confetti.ToState("hide");
        }

        private void SetMapProgress(DiceMetaMinigameModel model)
        {
            // For example, tier 3 selects the "round_3" state of the map.
            _progressionMapHolder.ToState("round_" + model.TiersProgress.CurrentTierNumber);
        }

        private void SetRoundData(int currentLap, int maxLap)
        {
            var lap = currentLap.ToCommaSeparatedString();
            var maxRoundString = maxLap.ToCommaSeparatedString();
            _lapText.SetText(lap + "/" + maxRoundString);
            // The header state is chosen by Humanizer.ToQuantity from maxLap, picking between
            // "st0" and "st1".
            var maxLapHumanized = Humanizer.ToQuantity(maxLap, "st0", "st1");
            _tierBarHeaderStates.ToState(maxLapHumanized);
            _roundLapsCountText.SetText(maxRoundString);
        }

        private void SetTierData(DiceMetaMinigameModel model)
        {
            var tierNumber = model.TiersProgress.CurrentTierNumber;
            // The denominator is capped at 5. Tier 3 of 8 shows "3/5", tier 2 of 3 shows "2/3",
            // and tier 6 of 8 exceeds the cap so only "6" is shown.
            var maxTiers = Math.Min(model.TiersProgress.MaxTierNumber, 5);

            _roundText.SetText(tierNumber > maxTiers
                ? tierNumber.ToCommaSeparatedString() ?? ""
                : tierNumber.ToCommaSeparatedString() + "/" + maxTiers.ToCommaSeparatedString());
        }

        private Task FlyFromFinishLineAsync()
        {
            return _roundCompleteAnimNode.ToStateAsync("anim");
        }
    }
}
