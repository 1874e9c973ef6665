/*
 * A popup view over a built-in scene that shows level-up results by writing numbers into text
 * nodes found by id. The constructor looks up each node, hooks the share checkbox and the continue
 * button, and puts a reward tier icon in the placeholder. It also sets the title and hides the
 * close button. Each reward setter writes the same value to a plain, an album and a chef text
 * node, so every layout variant shows the same number. Continue closes the popup with Share or
 * Continue depending on the checkbox, and dispose destroys the placeholder's children.
 */
#region Using Directives

using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Communication.StaticData;
using BB.Features.OneReward;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

#endregion


namespace BB.Features.LevelUp.Views
{
    [SceneResource("builtin/features/popups/shared/level_up", "scene.object")]
    internal class OldLevelUpPopup : PopupWithFrame<LevelUpPopupResult>, IOldLevelUpPopup, ICancallable
    {
        private readonly ICommonSounds _commonSounds;
        private readonly AbstractTextRendererNode _level;
        private readonly AbstractTextRendererNode _coins;
        private readonly AbstractTextRendererNode _coinsAlbum;
        private readonly AbstractTextRendererNode _coinsChef;
        private readonly AbstractTextRendererNode _credits;
        private readonly AbstractTextRendererNode _creditsAlbum;
        private readonly AbstractTextRendererNode _creditsChef;
        private readonly AbstractTextRendererNode _powerups;
        private readonly AbstractTextRendererNode _powerupsAlbum;
        private readonly AbstractTextRendererNode _powerupsChef;
        private readonly AbstractTextRendererNode _rewards;
        private readonly AbstractTextRendererNode _rewardsAlbum;
        private readonly AbstractTextRendererNode _rewardsChef;
        /// <summary>
        /// The popup node's control component, switched to "play_chef" when chef ingredients are
        /// shown.
        /// </summary>
        private readonly Monosyne.Scene.Components.IControlComponentHolder _popup;
        private readonly AbstractTextRendererNode _chestChef;
        private readonly CheckBoxNode _share;
        private readonly ContainerNode _rewardPlaceholder;


        /// <summary>
        /// The scene must contain every id looked up here, including "continue_btn", which is not
        /// kept in a field.
        /// </summary>
        public OldLevelUpPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IOneRewardTierViewFactory oneRewardTierViewFactory, IUiFactory uiFactory, ICommonSounds commonSounds) :
            base(rootNode, contentManager, uiFactory)
        {
            _commonSounds = commonSounds;
            _level = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("xp_txt");
            _coins = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coins");
            _coinsAlbum = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coins_album");
            _coinsChef = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("coins_chef");
            _credits = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits");
            _creditsAlbum = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits_album");
            _creditsChef = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credits_chef");
            _powerups = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("powerups");
            _powerupsAlbum = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("powerups_album");
            _powerupsChef = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("powerups_chef");
            _rewards = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("rewards");
            _rewardsAlbum = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("rewards_album");
            _rewardsChef = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("rewards_chef");
            _popup = rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("popup");
            _chestChef = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("chest_chef");
            _share = rootNode.FindByIdAndVerify<CheckBoxNode>("share");
            // A checkbox click only plays a sound; its selected state is read when continue is
            // pressed.
            _share.Clicked += OnShareClicked;

            rootNode.FindByIdAndVerify<AbstractButtonNode>("continue_btn").Clicked += OnContinueClicked;

            _rewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_placeholder");

            // The icon is owned by the placeholder and is destroyed with its other children on
            // dispose.
            _rewardPlaceholder.AddWithScaling(oneRewardTierViewFactory.CreateIconView());

            Title = LanguageManager.GetText(3022);

            HideCloseButton();
        }
        public void SetLevel(long value)
        {
            // Numbers are shown with comma grouping, as in every reward setter except the chef
            // chest one.
            _level.ChangeText(value.ToCommaSeparatedString());
        }

        public void SetCoins(long value)
        {
            _coins.ChangeText(value.ToCommaSeparatedString());
            _coinsAlbum.ChangeText(value.ToCommaSeparatedString());
            _coinsChef.ChangeText(value.ToCommaSeparatedString());
        }

        public void SetCredits(long value)
        {
            _credits.ChangeText(value.ToCommaSeparatedString());
            _creditsAlbum.ChangeText(value.ToCommaSeparatedString());
            _creditsChef.ChangeText(value.ToCommaSeparatedString());
        }

        public void SetPowerups(long value)
        {
            _powerups.ChangeText(value.ToCommaSeparatedString());
            _powerupsAlbum.ChangeText(value.ToCommaSeparatedString());
            _powerupsChef.ChangeText(value.ToCommaSeparatedString());
        }

        /// <summary>
        /// Status points are written to the "rewards" text nodes.
        /// </summary>
        public void SetStatusPoints(long value)
        {
            _rewards.ChangeText(value.ToCommaSeparatedString());
            _rewardsAlbum.ChangeText(value.ToCommaSeparatedString());
            _rewardsChef.ChangeText(value.ToCommaSeparatedString());
        }

        public void SetChefIngredients(long value)
        {
            // Only a positive count switches the popup to the chef state. Zero leaves the state
            // unchanged, but the text is still set.
            if (value > 0)
            {
                _popup.ToState("play_chef");
            }

            // Plain ToString with no comma grouping, and SetText rather than ChangeText.
            _chestChef.SetText(value.ToString());
        }

        public void SetShareButtonVisible(bool value)
        {
            // Hiding the checkbox makes continue return Continue even if it is selected.
            _share.Hidden = !value;
        }

        protected override void OnDispose()
        {
            // Children are destroyed before the base dispose runs.
            _rewardPlaceholder.RemoveAllChildren(Monosyne.Components.ComponentRemoveMode.Destroy);
            base.OnDispose();
        }

        private void OnContinueClicked()
        {
            // Share needs the checkbox to be both visible and selected; any other case gives
            // Continue.
            var result = _share.Visible && _share.WidgetState == WidgetState.Selected
                ? LevelUpPopupResult.Share
                : LevelUpPopupResult.Continue;

            DoClose(result);
        }

        private void OnShareClicked()
        {
            _commonSounds.PlayCheckBoxSound();
        }
    }
}
