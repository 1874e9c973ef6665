/*
 * Wraps the next-mission popup: a Popup<Unit> with a goal number and a state holder that shows it,
 * closed from code rather than by a button. ShowAsync plays the "show" state, SetGoalId writes the
 * number, and ClosePopup ends the popup with Unit.Nothing as its result.
 */
using BB.Assets;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard.Views.Popups
{
    internal class MultiboardNextMissionPopupView : Popup<Unit>, IMultiboardNextMissionPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _roundTextNode;

        public MultiboardNextMissionPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("next_mission");
            // Only this lookup uses FindByIdAndVerify; the state holder above uses FindById.
            _roundTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_tf");
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public void SetGoalId(int goalId)
        {
            _roundTextNode.SetText(goalId.ToString());
        }

        public void ClosePopup()
        {
            // No button is wired in the constructor, so this is how the popup gets closed from
            // outside.
            DoClose(Unit.Nothing);
        }
    }
}
