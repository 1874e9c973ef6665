/*
 * Expandable pre-round gacha badge for mobile. The constructor finds the button panel, egg
 * container, two text fields and the reward placeholder by id. It then puts the panel in its small
 * state and hooks the show and hide buttons. Eggs are lit one at a time, with a counter kept in
 * the text itself. The panel moves between small, show and hide states and raises an event to the
 * owner on each button click.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views
{
    internal class GachaBadgeViewMobile : UiControl, IGachaBadgeViewMobile
    {
        private const string ButtonPanelId = "btn_panel";
        private const string CountEggsContainerId = "small_value";
        private const string RewardTextContainerId = "reward";
        private const string AdditionalRewardPlaceholderId = "chest_ph";
        private const string EggsContainerId = "eggs";
        private const string TextId = "tf_value";
        private const string ShowDetailsButtonId = "show_btn";
        private const string HideDetailsButtonId = "down_btn";
        private const string EggIdFormat = "egg_{0}";
        private const string OffEggState = "off";
        private const string OnEggState = "on";
        private const string PanelSmallState = "static";
        private const string PanelHideState = "hide";
        private const string PanelShowState = "show";

        private readonly ControlNode _buttonPanel;
        private readonly AbstractTextRendererNode _eggsCountTextNode;
        private readonly AbstractTextRendererNode _rewardTextNode;
        private readonly RenderStatesNode _eggsNode;
        private readonly ContainerNode _additionalRewardPlaceholder;

        /// <summary>
        /// Both events start with an empty handler, so they are raised without a null check.
        /// </summary>
        public event Action ShowButtonClicked = () => { };
        public event Action HideButtonClicked = () => { };
        /// <summary>
        /// Set to true after a show click and cleared at the start of a hide click.
        /// </summary>
        public bool IsExpanded { get; private set; }

        public GachaBadgeViewMobile(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _buttonPanel = rootNode.FindById<ControlNode>(ButtonPanelId);
            // Both text nodes share the id "tf_value", so each is looked up inside its own
            // container to tell them apart.
            _eggsCountTextNode = rootNode.FindById<RenderStatesNode>(CountEggsContainerId).FindById<AbstractTextRendererNode>(TextId);
            _rewardTextNode = rootNode.FindById<RenderStatesNode>(RewardTextContainerId).FindById<AbstractTextRendererNode>(TextId);

            _eggsNode = rootNode.FindById<RenderStatesNode>(EggsContainerId);
            _additionalRewardPlaceholder = rootNode.FindById<ContainerNode>(AdditionalRewardPlaceholderId);

            // Reset runs before the buttons are hooked, so the badge always starts in the small
            // panel state.
            Reset();

            rootNode.FindById<ButtonNode>(ShowDetailsButtonId).Clicked += OnShowButtonClicked;
            rootNode.FindById<ButtonNode>(HideDetailsButtonId).Clicked += OnHideButtonClicked;
        }

        public void ActivateEgg(int eggNumber)
        {
            _eggsNode.FindById<ControlNode>(String.Format(EggIdFormat, eggNumber)).ToState(OnEggState);
            // The count is read back from the displayed text and increased by one, so "2" becomes
            // "3". The text must hold an integer, or Int32.Parse throws.
            _eggsCountTextNode.SetText((Int32.Parse(_eggsCountTextNode.TextRenderer.Text) + 1).ToString());
        }

        public void ResetEggs()
        {
            // Each egg node returned for the id format is switched off, and then the counter text
            // is set back to "0".
            foreach (var egg in _eggsNode.FindByIndexFormat<ControlNode>(EggIdFormat))
            {
                egg.ToState(OffEggState);
            }

            _eggsCountTextNode.SetText(0.ToString());
        }

        public void SetRewardsText(string rewardText) => _rewardTextNode.SetText(rewardText);

        public void SetAdditionalRewardView(IContentView additionalReward) => _additionalRewardPlaceholder.AddWithScaling(additionalReward);

        public void Reset() => _buttonPanel.ToState(PanelSmallState);

        /// <summary>
        /// IsExpanded is cleared at once, but HideButtonClicked fires only after the panel's hide
        /// state change has completed.
        /// </summary>
        private async void OnHideButtonClicked()
        {
            IsExpanded = false;
            await _buttonPanel.ToStateAsync(PanelHideState);
            HideButtonClicked();
        }

        private void OnShowButtonClicked()
        {
            // The show state is applied without waiting. ShowButtonClicked is raised before
            // IsExpanded becomes true, so its handlers still read false.
            _buttonPanel.ToState(PanelShowState);
            ShowButtonClicked();
            IsExpanded = true;
        }
    }
}
