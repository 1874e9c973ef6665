/*
 * Round-summary card for one ingredient reward that binds indicator helpers to named nodes of its
 * template in the constructor. Setup fills them from a reward. The show and hide methods move the
 * "ingredient" node through states and return tasks that finish when a target state is reached.
 * Animation speed follows a frame pulse supplied through WithFramePulse, which must be set before
 * ShowWithDelayAsync or HideAsync because both read its TimeScale.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.RoomModule.RoundSummary.Views
{
    public class ChefIngredientSummaryView : UiControl, IChefIngredientSummaryView
    {
        /// <summary>
        /// Target state of a finished appear animation, and the state ShowInstant jumps to.
        /// </summary>
        private const string StateDefault = "default";

        [NotNull] private readonly IControlComponentHolder _signature;

        [NotNull] private readonly AmountIndicator _amount;
        [NotNull] private readonly RarityIndicator _rarity;
        [NotNull] private readonly TradingIndicator _trading;
        [NotNull] private readonly FlagIndicator _exclusive;
        [NotNull] private readonly FlagIndicator _isNew;
        [NotNull] private readonly ImageIndicator _image;

        [NotNull] private readonly IControlComponentHolder _mainNode;
        /// <summary>
        /// Stays null until WithFramePulse is called.
        /// </summary>
        [CanBeNull] private IFramePulse _framePulse;

        public ChefIngredientSummaryView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager,
            [NotNull] BB.Assets.Download.IRemoteResourceLoader loader)
            : base(rootNode, contentManager)
        {
            _signature = rootNode.FindById<IControlComponentHolder>("signature");
            _amount = new AmountIndicator(rootNode, "tf_amount");
            _rarity = new RarityIndicator(rootNode, "stars");
            _trading = new TradingIndicator(rootNode, "tradable");
            _exclusive = new FlagIndicator(rootNode, "exclusive", "visible", "invisible");
            _isNew = new FlagIndicator(rootNode, "new_info", "visible", "invisible");
            _image = new ImageIndicator(rootNode, "ingredient_ph", loader);
            _mainNode = rootNode.FindById<IControlComponentHolder>("ingredient");
        }

        public virtual void Setup(RewardModel reward, string ingredientPath)
        {
            _signature.ToStateSafe(reward.Options.IngredientSignatureState);
            _amount.SetValue(reward.Amount);
            _rarity.SetRarity(reward.Options.Rarity);
            _trading.SetTradable(reward.Options.IsTradable);
            _image.SetPath(ingredientPath);
            // The exclusive and new markers switch between the "visible" and "invisible" states
            // according to the reward flags.
            _exclusive.SetVisible(reward.Options.IsSpecialIngredient);
            _isNew.SetVisible(reward.Options.IsNew);
        }

        public Task ShowWithDelayAsync(int delayLevel)
        {
            UpdateTimeScale();
            // The delay level selects a prepared state, so delayLevel 2 plays "show_2"; the
            // returned task ends when the node reaches "default".
            _mainNode.ToState($"show_{delayLevel}");
            return _mainNode.WaitForStateAsync(StateDefault);
        }

        public void ShowInstant()
        {
            _mainNode.ToState(StateDefault);
        }

        public Task HideAsync()
        {
            UpdateTimeScale();
            _mainNode.ToState("fade_out");
            // The task completes once the fade-out has brought the node to the "empty" state.
            return _mainNode.WaitForStateAsync("empty");
        }

        public void WithFramePulse(IFramePulse framePulse)
        {
            _framePulse = framePulse;
        }

        private void UpdateTimeScale()
        {
            // Copies the external time scale to the node's own frame pulse, so a sped-up pulse
            // also speeds up this card.
            _mainNode.FramePulse.TimeScale = _framePulse.TimeScale;
        }
    }
}
