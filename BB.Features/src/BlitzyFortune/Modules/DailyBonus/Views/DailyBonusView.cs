/*
 * Shows the daily bonus popup with coin and credit amounts, and exposes the popup's stars
 * animations and placeholder nodes to whoever drives the collect sequence. All nodes are looked up
 * by id once in the constructor. After that, every call only writes text or switches a named state
 * on those nodes. Show must run before HideAsync for the hide state to follow a shown popup.
 * DailyBonusViewConfig holds the timing, ordering and per-item fly settings that the collect
 * animation reads.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views
{
    internal class DailyBonusView : Popup<Unit>, IDailyBonusView
    {
        /// <summary>
        /// State holder for the whole popup; Show switches it to "show" and HideAsync switches it
        /// to "hide".
        /// </summary>
        private readonly Monosyne.Scene.Components.IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _coinsTextNode;
        private readonly AbstractTextRendererNode _creditsTextNode;
        
        private readonly Monosyne.Scene.Components.IControlComponentHolder _coinsPlaceholderStarsNode; 
        private readonly Monosyne.Scene.Components.IControlComponentHolder _creditsPlaceholderStarsNode;

        public AbstractNode CoinsPlaceholder { get; }
        public AbstractNode CreditsPlaceholder { get; }

        /// <summary>
        /// Each id must exist in the popup layout, because every lookup goes through
        /// FindByIdAndVerify.
        /// </summary>
        public DailyBonusView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("popup_states");
            _coinsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_coins");
            _creditsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_credits");
            _coinsPlaceholderStarsNode = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("coins_stars");
            _creditsPlaceholderStarsNode = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("credits_stars");

            CoinsPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("coins_ph");
            CreditsPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("credits_ph");
        }

        public void Show(int coins, int credits)
        {
            // The texts are written before the state switch, so the popup enters "show" already
            // holding the new amounts.
            _coinsTextNode.SetText(coins.ToCommaSeparatedString());
            _creditsTextNode.SetText(credits.ToCommaSeparatedString());
            _popupStates.ToState("show");
        }

        /// <summary>
        /// Returns the task of the state change, so a caller awaiting it resumes only after the
        /// "hide" transition.
        /// </summary>
        public Task HideAsync() => _popupStates.ToStateAsync("hide");

        public void PlayCoinsPlaceholderStarsAnimation() => _coinsPlaceholderStarsNode.ToState("on");

        public void PlayCreditsPlaceholderStarsAnimation() => _creditsPlaceholderStarsNode.ToState("on");
    }

    /// <summary>
    /// Settings with public fields and no logic; nothing here defaults or checks them, so zeros and
    /// null arrays pass through unchanged.
    /// </summary>
    public class DailyBonusViewConfig
    {
        public int DelayBeforePlayCollectAnimationMs;
        public bool CollectCreditsFirst;
        public int RewardsCollectDelayMs;
        public int FlyItemDelayBeforeTwistingMs;
        
        public float FlyItemScaleCoefficient;
        
        public int DelayBetweenFlyItemsMs;
        public FlyItemViewConfig[] CreditsFlyItems;
        public FlyItemViewConfig[] CoinsFlyItems;
    }
}
