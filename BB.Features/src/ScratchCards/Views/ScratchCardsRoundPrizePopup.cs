using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.ScratchCards.Views
{
    /// <summary>
    /// Popup that ends with Collect or CollectAndShare. ShowPrizePopup must run first: it stores
    /// the last-round and share flags, writes the round number, and picks the button set and the
    /// round or level intro state. A click on collect awaits the matching hide transition before
    /// closing with the result. The back button is ignored, so collect is the only way out.
    /// </summary>
    internal class ScratchCardsRoundPrizePopup : Popup<ScratchCardsRoundPrizePopupResult>, IScratchCardsRoundPrizePopup
    {
        private readonly IControlComponentHolder _roundCompleteContainer;
        private readonly IControlComponentHolder _btnCollectContainer;
        private readonly CheckBoxNode _shareCheckBoxNode;
        private readonly AbstractTextRendererNode _roundTextNode;

        /// <summary>
        /// Both flags are kept from ShowPrizePopup until the collect click. They choose the hide
        /// state and the result, and they default to false if ShowPrizePopup has not been called.
        /// </summary>
        private bool _lastRound;
        private bool _isShareActive;
        public ScratchCardsRoundPrizePopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode,
                contentManager)
        {
            _roundCompleteContainer = rootNode.FindById<IControlComponentHolder>("round_complete_cont");
            _btnCollectContainer = rootNode.FindById<IControlComponentHolder>("collect_share_cont");
            _shareCheckBoxNode = rootNode.FindById<CheckBoxNode>("cb_share");
            _roundTextNode = _rootNode.FindById<AbstractTextRendererNode>("value_tf");
            RoundPrizeRewardsComponent = new RewardsComponent(rootNode.FindById("reward_cont"));
            rootNode.FindById<ButtonNode>("btn_collect").Clicked += OnCollectClicked;
            IgnoreBackButton();
        }

        public IRewardsComponent RoundPrizeRewardsComponent { get; }

        public void ShowPrizePopup(bool lastRound, bool share, int round)
        {
            _lastRound = lastRound;
            _isShareActive = share;
            
            _roundTextNode.SetText(round.ToCommaSeparatedString());
            _btnCollectContainer.ToState(_isShareActive ? "collect_share" : "collect");
            // A last round plays the level variant ("show_level"); any other round plays
            // "show_round".
            _roundCompleteContainer.ToState(lastRound? "show_level" :"show_round");
        }

        private async void OnCollectClicked()
        {
            // The popup closes only after the hide animation finishes. As an async void click
            // handler, it returns to the button right away.
            await HidePrizePopupAsync();
            // Sharing needs both conditions: a checked box counts for nothing when share was false
            // in ShowPrizePopup. For example, share = true with the box unchecked gives Collect.
            DoClose((_isShareActive && _shareCheckBoxNode.Checked)
                ? ScratchCardsRoundPrizePopupResult.CollectAndShare
                : ScratchCardsRoundPrizePopupResult.Collect);
        }

        private Task HidePrizePopupAsync()
        {
            return _roundCompleteContainer.ToStateAsync(_lastRound? "hide_level":"hide_round");
        }
    }
}
