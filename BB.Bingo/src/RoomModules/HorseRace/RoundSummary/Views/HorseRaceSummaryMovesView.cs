/*
 * Shows the move count for a horse-race round by setting a mode state and a text node on the
 * "progress_summary" control. ShowAsync and HideAsync play the "show" and "hide" states and return
 * tasks. SetMode switches state without returning a task.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
    internal class HorseRaceSummaryMovesView : RoundSummaryPartialViewBase, IHorseRaceSummaryMovesView
    {
        private readonly IControlComponentHolder _progressStates;
        private readonly AbstractTextRendererNode _progressText;

        public HorseRaceSummaryMovesView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressStates = rootNode.FindById<IControlComponentHolder>("progress_summary");
            _progressText = rootNode.FindById<AbstractTextRendererNode>("progress_tf");
        }
        
        public void SetMode(int index)
        {
            // Index 2 selects state "mode2".
            _progressStates.ToState($"mode{index}");
        }

        public void SetMoves(int moves)
        {
            // The count is written as the plain integer text, for example 7 as "7".
            _progressText.SetText(moves.ToString());
        }

        public Task ShowAsync()
        {
            return _progressStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _progressStates.ToStateAsync("hide");
        }
    }
}
