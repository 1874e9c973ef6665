/*
 * Animates a tournament icon on a card through two state holders, one for the mode and one for the
 * icon's appearance. Showing runs the mode change and then the appear state as a sequence on the
 * root node's frame pulse, each step waiting for its state. Hiding moves the icon holder to the
 * found state.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.Round.Views
{
    internal class TournamentCardIconView : UiControl, ITournamentCardIconView
    {
        private const string AppearState = "appear";
        private const string HiddenState = "found";

        private readonly IControlComponentHolder _iconStates;
        private readonly IControlComponentHolder _modeStates;

        public TournamentCardIconView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = _rootNode.FindById<IControlComponentHolder>("mode");
            _iconStates = _rootNode.FindById<IControlComponentHolder>("icon_states");
        }

        public Task ShowAsync(int mode)
        {
            // Mode states are numbered from one: mode index 0 selects mode_1.
            var sequence = new Sequence (
                StateUtils.ChangeStateAndWait(_modeStates, $"mode_{mode + 1}"),
                StateUtils.ChangeStateAndWait(_iconStates, AppearState)
            );
            return ActionUtils.StartActionAsync(sequence, _rootNode.GetFramePulse());
        }

        public Task HideAsync()
        {
            return _iconStates.ToStateAsync(HiddenState);
        }
    }
}
