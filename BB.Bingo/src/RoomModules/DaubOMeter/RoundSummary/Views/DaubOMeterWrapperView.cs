/*
 * Wraps the summary's mod view so DaubOMeter code can reach two nodes by id: the container that
 * holds the progress view, found once in the constructor, and the text-states control, looked up
 * again on each SetTextState call.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubOMeter.RoundSummary.Views
{
    internal class DaubOMeterWrapperView : IDaubOMeterWrapperView
    {
        public const string ProgressPlaceholderId = "daub_o_meter_ph";
        public const string TextStatesId = "text_states";

        private readonly IRoundSummaryPlayablePartialView _modView;

        public DaubOMeterWrapperView(IRoundSummaryPlayablePartialView modView)
        {
            _modView = modView;
            ProgressViewPlaceHolder = _modView.Content.FindById<ContainerNode>(ProgressPlaceholderId);
        }

        public ContainerNode ProgressViewPlaceHolder { get; }


        public void SetTextState(DaubOMeterSummaryProgressTextState state)
        {
            var textStates = _modView.Content.FindById<IControlComponentHolder>(TextStatesId);

            // Without the text-states node the call does nothing; enum values other than the two
            // handled leave the current state unchanged.
            if (textStates == null) return;
            
            switch (state)
            {
                case DaubOMeterSummaryProgressTextState.CollectedProgress:
                    textStates.ToState("collected");
                    break;
                case DaubOMeterSummaryProgressTextState.AlmostThere:
                    textStates.ToState("almost");
                    break;
            }
        }
    }
}
