/*
 * Round-complete popup showing the round number, a crab view and rewards. The back button is
 * ignored, and the collect button closes the popup through the base popup handling. The show and
 * hide states are chosen from the completed part stored by Setup.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Game.Resources.Popups
{
    internal class PickCrabRoundCompletePopupView : ShareablePopupView, IPickCrabRoundCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _roundNumberTextNode;
        private readonly ContainerNode _crabPlaceholder;

        private PickCrabCompletedPart _completedPart;

        public PickCrabRoundCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager
        )
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _roundNumberTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _crabPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("character_ph");

            RewardsComponent = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("rewards_cont"));

            IgnoreBackButton();
            HandleCloseButton(rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_collect"));
        }

        public RewardsComponent RewardsComponent { get; }

        public void Setup(int roundNumber, PickCrabCompletedPart completedPart)
        {
            _roundNumberTextNode.SetText(roundNumber.ToCommaSeparatedString());
            // Stored for OnShowing and HideAsync, which pick their states from it.
            _completedPart = completedPart;
        }

        public void SetCrabView(IContentView crabView)
        {
            _crabPlaceholder.AddChild(crabView);
        }

        protected override void OnShowing()
        {
            base.OnShowing();
            // Plays win, or last_round_win when the completed part includes the level flag.
            _popupStates.ToState(GetState() ?? "");
        }

        /// <summary>
        /// Appends _hide to the same state, giving win_hide or last_round_win_hide, so the hide
        /// matches what OnShowing played.
        /// </summary>
        public Task HideAsync() => _popupStates.ToStateAsync(GetState() + "_hide");

        private string GetState()
        {
            // HasFlag tests only the level bit, so other flags set alongside it do not change the
            // result.
            if (_completedPart.HasFlag(PickCrabCompletedPart.Level)) {
                return "last_round_win";
            }

            return "win";
        }
    }
}
