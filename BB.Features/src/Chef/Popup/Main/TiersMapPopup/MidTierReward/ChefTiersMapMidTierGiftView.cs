/*
 * Binds one mid-tier gift on the tiers map to its scene nodes. The constructor finds the progress
 * bar, text fields, state holders, gift button and placeholder containers under the root. It also
 * builds this gift's pantry pass component through the injected factory. SetData stores the model
 * and sets the progress, the opened or closed state and the points text. The other setters fill in
 * the credits, the dish multiplier details or the chest skin. The public constants are state names
 * grouped by reward type (credits, chest, dish multiplier, pantry pass), with before, sound,
 * start, collect and end-collect names in each group. They are meant for AnimateStateAsync and
 * PlaySound. Clicked passes the view itself, so one handler can serve many gifts.
 */
using BB.Assets;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal class ChefTiersMapMidTierGiftView : UiControl, IChefTiersMapMidTierGiftView
    {
        /// <summary>
        /// This id is looked up twice in the constructor. One lookup gives the ControlNode used for
        /// state changes, and the other gives the AbstractNode exposed as GiftNode.
        /// </summary>
        private const string GiftStateNodeName = "gift_state";

        public const string CreditsBeforeCollectState = "before_credits";
        public const string CreditsStartSoundState = "credit";
        public const string CreditsStartState = "start_credits";
        public const string CreditsCollectState = "collect_credits";
        public const string CreditsEndCollectState = "collect_end_credits";

        public const string ChestBeforeCollectState = "before_chest";
        public const string ChestStartSoundState = "chest";
        public const string ChestStartState = "start_chest";
        public const string ChestCollectState = "collect_chest";
        public const string ChestEndCollectState = "collect_end_chest";

        public const string DishMultiplierBeforeCollectState = "before_mult";
        public const string DishMultiplierStartSoundState = "mult";
        public const string DishMultiplierStartState = "start_mult";
        public const string DishMultiplierCollectState = "collect_mult";
        public const string DishMultiplierEndCollectState = "collect_end_mult";

        public const string PantryPassBeforeCollectState = "before_pantry_pass";
        public const string PantryPassStartSoundState = "pantry_pass";
        public const string PantryPassStartState = "start_pantry_pass";
        public const string PantryPassCollectState = "collect_pantry_pass";
        public const string PantryPassEndCollectState = "collect_end_pantry_pass";
        /// <summary>
        /// A single end sound shared by all reward types, unlike the grouped names above.
        /// </summary>
        public const string EndCollectSoundState = "end";

        private readonly ProgressBarNode _progress;
        private readonly AbstractTextRendererNode _credits;

        private readonly IControlComponentHolder _tierTypeHolder;
        private readonly AbstractTextRendererNode _multiplierPercent;
        private readonly AbstractTextRendererNode _timer;
        private readonly IControlComponentHolder _giftState;
        private readonly IControlComponentHolder _soundsStates;
        private readonly IControlComponentHolder _pantryPassButtonsState;
        private readonly IControlComponentHolder _chestHolder;
        private readonly AbstractTextRendererNode _pointsAmountText;

        /// <summary>
        /// The empty default lets the gift button's lambda raise the event without a null check.
        /// </summary>
        public event Action<IChefTiersMapMidTierGiftView> Clicked = a => { };

        public ChefTiersMapMidTierGiftView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, ICollectPantryPassComponent> pantryPassComponentFactory) : base(rootNode, contentManager)
        {
            // The factory receives this gift's root node, so each gift view gets its own pantry
            // pass component.
            PantryPassComponent = pantryPassComponentFactory(rootNode);
            _progress = rootNode.FindByIdAndVerify<ProgressBarNode>("progressbar");
            _giftState = rootNode.FindByIdAndVerify<ControlNode>(GiftStateNodeName);
            GiftNode = rootNode.FindByIdAndVerify<AbstractNode>(GiftStateNodeName);
            _credits = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_credits_gift");
            _tierTypeHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_type");
            _multiplierPercent = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_tier_percent");
            _timer = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _soundsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_sound");
            _chestHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("brand_baskets");
            _pointsAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("mid_tier_pt");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("gift_button").Clicked += () => Clicked(this);
            _pantryPassButtonsState = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_state");
            TooltipContainer = rootNode.FindByIdAndVerify<ContainerNode>("gift_tooltip_placeholder");
            GiftContainer = rootNode.FindByIdAndVerify<ContainerNode>("gift_fly_cont");
            CreditContainer = rootNode.FindByIdAndVerify<ContainerNode>("credit_placeholder");
            PantryBadgePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("golden_pantry_ph");
            PantryPassIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_pp_ph");
        }

        public ContainerNode TooltipContainer { get; }
        public ContainerNode GiftContainer { get; }
        public ContainerNode CreditContainer { get; }
        public ContainerNode PantryBadgePlaceholder { get; }
        public ContainerNode PantryPassIconPlaceholder { get; }
        public AbstractNode GiftNode { get; }
        public IControlComponentHolder GiftStateNode => _giftState;
        public MidTierGiftModel Model { get; private set; }
        public ICollectPantryPassComponent PantryPassComponent { get; }

        public void SetData(MidTierGiftModel midTierGift)
        {
            Model = midTierGift;
            // Position sits between the fixed bounds 0 and 100, so it is read on a 0 to 100 scale
            // of the bar.
            _progress.Numeric.SetValues(0, midTierGift.Position, 100);
            // Only the two resting states are set here. The animated states go through
            // AnimateStateAsync.
            _giftState.ToState(midTierGift.IsCollected ? "opened" : "closed");
            _pointsAmountText.SetText(midTierGift.PointsAmount.ToCommaSeparatedString());
        }

        public void SetCreditsReward(long credits)
        {
            _credits.SetText(credits.ToCommaSeparatedString());
        }

        public void SetExtraDishMultiplierReward(int tierId, int multiplier, long period)
        {
            _tierTypeHolder.ToState($"type_{tierId}");
            _timer.SetText(period.ToMarketingDescriptionString(TimeFormatter.Settings.Default));
            // The multiplier is written as a plain integer, without the comma formatting used for
            // points and credits.
            _multiplierPercent.SetText($"{multiplier}");
        }

        /// <summary>
        /// This is the only method that returns a transition task for callers to await. PlaySound
        /// and the other one-liners switch state without waiting.
        /// </summary>
        public Task AnimateStateAsync(string state) => _giftState.ToStateAsync(state);
        public void PlaySound(string state) => _soundsStates.ToState(state);
        public void HidePantryPassButtons() => _pantryPassButtonsState.ToState("hide");
        /// <summary>
        /// The skin string is used directly as a state id on the "brand_baskets" holder.
        /// </summary>
        public void SetChestSkin(string skin) => _chestHolder.ToStateSafe(skin);
    }
}
