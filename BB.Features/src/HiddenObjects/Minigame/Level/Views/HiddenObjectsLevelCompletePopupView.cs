/*
 * Level-complete popup that chooses one of three visual states from CompletedParts flags.
 * SetCompletedParts has to run before the popup shows, because OnShowing switches popup_states to
 * the chosen state at that moment. HideAsync plays the matching state with a "_hide" suffix. The
 * collect button closes the popup with Unit.Nothing, and the back button is ignored.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    internal class HiddenObjectsLevelCompletePopupView : ShareablePopupView, IHiddenObjectsLevelCompletePopupView
    {
        private readonly IControlComponentHolder _popupStates;

        private CompletedParts _completedParts;

        public HiddenObjectsLevelCompletePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            LevelRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("level_rewards");

            InstantRewardsComponent = rootNode.FindAndWrapWithVisibleRewardsComponent("instant_rewards");

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_collect"), Unit.Nothing);

            IgnoreBackButton();
        }

        public IRewardsComponent LevelRewardsComponent { get; }

        public IVisibleRewardsComponent InstantRewardsComponent { get; }

        public void SetCompletedParts(CompletedParts completedParts)
        {
            _completedParts = completedParts;
        }

        protected override void OnShowing()
        {
            base.OnShowing();

            // The state is read when the popup is showing, not when SetCompletedParts is called,
            // so flags set later take effect only on the next show.
            _popupStates.ToState(GetPopupState());
        }

        public Task HideAsync()
        {
            // For example, with only Level set the popup shows "win" and HideAsync moves to
            // "win_hide".
            var exitState = $"{GetPopupState()}_hide";

            return _popupStates.ToStateAsync(exitState);
        }

        private string GetPopupState()
        {
            // Saga takes precedence: with Saga set the result is "last_level_win" whatever Level
            // says. Otherwise Level chooses "win", and no Level flag gives "no_win".
            if (!_completedParts.HasFlag(CompletedParts.Saga))
            {
                return !_completedParts.HasFlag(CompletedParts.Level) ? "no_win" : "win";
            }
            else 
            {
                return "last_level_win";
            }
        }
    }
}
