/*
 * Binds the place_win scene object to the rank step's view interface: the rank-place slots, the
 * collect and share buttons, and the transitions of the whole panel. The constructor resolves
 * every node up front with FindByIdAndVerify. The two button events forward directly to the
 * buttons' Clicked events. Each show or hide method moves a node to a named scene state and
 * returns that transition's task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using BB.Bingo.RoomBasis.Ranks.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.Ranks.RoundSummary.Views
{
    [SceneResource("builtin/bingo/round_summary", "place_win.object")]
    internal class BingoRanksStateView : RoundSummaryStateViewBase, IBingoRanksStateView
    {
        /// <summary>
        /// Slot index 3 doubles as the shared slot for any rank index past the three winner slots.
        /// </summary>
        private const int PlacesCount = 4;
        private const int NonWinnerPlaceIndex = 3;
        private const int WinnersPlacesCount = 3;
        private readonly ControlNode _placeWin;
        private readonly ControlNode _bingoPlacesStates;
        private readonly ControlNode _collectShare;
        private readonly Monosyne.Scene.V3.Widgets.AbstractButtonNode _collectOnlyButton;
        private readonly Monosyne.Scene.V3.Widgets.AbstractButtonNode _collectShareButton;
        private readonly ControlNode[] _mcPlacesNums;

        public event Action CollectButtonClicked
        {
            add => _collectOnlyButton.Clicked += value;
            remove => _collectOnlyButton.Clicked -= value;
        }

        public event Action ShareButtonClicked
        {
            add => _collectShareButton.Clicked += value;
            remove => _collectShareButton.Clicked -= value;
        }
            
        public BingoRanksStateView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _placeWin = rootNode.FindByIdAndVerify<ControlNode>("place_win");
            _bingoPlacesStates = _placeWin.FindByIdAndVerify<ControlNode>("bingo_places_states");
            _collectShare = _placeWin.FindByIdAndVerify<ControlNode>("collect_share");

            // Slot ids are 1-based: mcPlace1 through mcPlace4 become indices 0 to 3 of
            // _mcPlacesNums.
            var places = Enumerable
                .Range(1, PlacesCount)
                .Select(number => _bingoPlacesStates.FindByIdAndVerify<ContainerNode>($"mcPlace{number}"));
            _mcPlacesNums = places.Select(place => place.FindByIdAndVerify<ControlNode>("place_nums")).ToArray();

            _collectOnlyButton = _collectShare.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("collect_only_btn");
            _collectShareButton = _collectShare.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("collect_share_btn");
        }

        public Task ShowRanksAsync(long[] ranks)
        {
            if (ranks.Length > 0)
            {
                // The layout is chosen by rank count, for example places_3 for three ranks. An
                // empty array skips slot setup but still shows the panel.
                _bingoPlacesStates.ToState($"places_{ranks.Length}");

                for (int i = 0; i < ranks.Length; ++i)
                {
                    // Indices 0 to 2 use their own slot, and any later index reuses slot 3. With
                    // at most four ranks from the state, index 3 maps to itself.
                    var mcPlaceNum = (i < WinnersPlacesCount) ? _mcPlacesNums[i] : _mcPlacesNums[NonWinnerPlaceIndex];
                    var placeNum = mcPlaceNum.FindByIdAndVerify<BitmapTextNode>("place_num_text");

                    long place = ranks[i];

                    // Places above third use the generic other state with the number as text, so 5
                    // becomes 5th. Places 1 to 3 switch to their own state, such as place_2, and
                    // leave the text as it is.
                    if (place > WinnersPlacesCount)
                    {
                        mcPlaceNum.ToState("other");
                        placeNum.SetText($"{place}th");
                    }
                    else
                    {
                        var state = $"place_{place}";
                        mcPlaceNum.ToState(state);
                    }
                }
            }

            return _placeWin.ToStateAsync("place_show");
        }

        public Task HideRanksAsync()
        {
            return _placeWin.ToStateAsync("place_hide");
        }

        public Task ShowShareButtonsAsync(CancellationToken token)
        {
            // The default event is sent before btns_show is requested, returning the button panel
            // to its default state first.
            _collectShare.StateMachine.SendEvent("default");
            return _collectShare.ToStateAsync("btns_show", token);
        }

        public Task HideShareButtonAsync(CancellationToken token)
        {
            // Hiding returns the button panel to that same default state.
            return _collectShare.ToStateAsync("default", token);
        }

        public Task HideRankRewardsAsync()
        {
            // Moves the panel to its place_award state; the rank step calls this right before
            // playing the reward animations.
            return _placeWin.ToStateAsync("place_award");
        }
    }
}
