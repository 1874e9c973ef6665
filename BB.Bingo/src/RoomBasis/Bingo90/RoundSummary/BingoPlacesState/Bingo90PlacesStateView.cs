/*
 * Drives the scene states that show and hide the bingo places panel. Top places are shown or
 * hidden with one state whose name lists every place. Other places first pick a layout state by
 * their count, fill the place text nodes and then play a shared show state. Each method returns
 * the task of the state transition it starts.
 */
using System.Linq;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using System.Text;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState
{
    internal class Bingo90PlacesStateView : RoundSummaryStateViewBase, IBingo90PlacesStateView
    {
        private readonly IControlComponentHolder _bingoPlacesState;
        private readonly IControlComponentHolder _otherPlacesState;
        /// <summary>
        /// Text nodes matching the place_num_text_ pattern, filled by position; there must be at
        /// least as many as the other places shown.
        /// </summary>
        private readonly AbstractTextRendererNode[] _otherPlacesText;

        public Bingo90PlacesStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode,
            contentManager)
        {
            _bingoPlacesState = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_places");
            _otherPlacesState = rootNode.FindByIdAndVerify<IControlComponentHolder>("other_places_state");
            _otherPlacesText = rootNode.FindByIdPattern<AbstractTextRendererNode>("place_num_text_{0}").ToArray();
        }

        public Task ShowTopBingoPlacesAsync(int[] topBingoPlaces)
        {
            string state = GetTopPlacesState(topBingoPlaces, true);
            return _bingoPlacesState.ToStateAsync(state);
        }

        public Task HideTopPlacesAsync(int[] topBingoPlaces)
        {
            string state = GetTopPlacesState(topBingoPlaces, false);
            return _bingoPlacesState.ToStateAsync(state);
        }

        public Task ShowOtherBingoPlacesAsync(int[] otherBingoPlaces)
        {
            // The layout state is switched without awaiting, so the texts below are set before the
            // show animation starts; 2 places select places_2.
            _otherPlacesState.ToState($"places_{otherBingoPlaces.Length}");
            
            for (int i = 0; i < otherBingoPlaces.Length; i++)
            {
                int place = otherBingoPlaces[i];
                _otherPlacesText[i].SetText($"{place}{NumericUtils.GetNumberSuffix(place)}");
            }
            
            return _bingoPlacesState.ToStateAsync("other_places_show");
        }

        public Task HideOtherBingoPlacesNumbersAsync(int[] otherBingoPlaces)
        {
            // Uses the same count-based name as the show step with _hide added, e.g.
            // places_2_hide.
            return _otherPlacesState.ToStateAsync($"places_{otherBingoPlaces.Length}_hide");
        }

        public Task HideOtherBingoPlacesAsync()
        {
            return _bingoPlacesState.ToStateAsync("other_places_hide");
        }
        
        
        /// <summary>
        /// Builds names such as places_1_3_show for places {1, 3}, or places_hide for an empty
        /// array.
        /// </summary>
        private static string GetTopPlacesState(int[] places, bool toShow)
        {
            var stateBuilder = new StringBuilder("places");

            foreach (int place in places)
            {
                stateBuilder.Append($"_{place}");
            }
            
            stateBuilder.Append(toShow ? "_show": "_hide");
            return stateBuilder.ToString();
        }
    }
}
