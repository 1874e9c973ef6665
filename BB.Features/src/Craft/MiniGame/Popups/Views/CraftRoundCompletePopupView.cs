/*
 * Shows the craft round-complete popup, whose animation states depend on whether the round was the
 * last one. Setup stores that flag and writes the round number. It must run before the popup is
 * shown, because OnShowing and HideAsync both take their state name from the flag through
 * GetState.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Craft.MiniGame;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.Popups.Views
{
    internal class CraftRoundCompletePopupView : ShareablePopupView, ICraftRoundCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _roundNumberTextNode;

        /// <summary>
        /// Chooses the state family read by GetState; it stays false until Setup is called.
        /// </summary>
        private bool _isLastRound;

        public CraftRoundCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            _roundNumberTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect"), Unit.Nothing);
            IgnoreBackButton();
        }

        public void Setup(int roundNumber, bool isLastRound)
        {
            _isLastRound = isLastRound;
            _roundNumberTextNode.SetText(roundNumber.ToCommaSeparatedString());
        }

        public Task HideAsync() 
            => _popupStates.ToStateAsync(GetState() + "_hide");

        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState(GetState() ?? "");
        }

        /// <summary>
        /// For a last round the popup shows "last_round_win" and hides with "last_round_win_hide";
        /// otherwise it uses "win" and "win_hide".
        /// </summary>
        private string GetState() => _isLastRound ? "last_round_win" : "win";
    }
}
