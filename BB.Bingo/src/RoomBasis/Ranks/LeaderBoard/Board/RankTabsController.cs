/*
 * Switches the desktop leaderboard between a collapsed and an expanded list, each run by its own
 * child controller that is built once and cached. The starting list comes from the model's
 * collapsed flag. After that, the top place button toggles between the two lists, and showing the
 * balls or cards rack forces the collapsed list. Each switch also moves a rack node between its
 * show and hide states and reports the new state through the communication service. The row view
 * pool must be initialised before any list is built, which is why OnStart awaits it first.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Communication.Services;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList;
using BB.Controllers;
using Ioc;
using BB.Utils;
using Core.Utils;
using Monosyne.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Ranks.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;
using BB.Bingo.Room.Common.Layout;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal class RankTabsController : RankTabsControllerBase
    {
        /// <summary>
        /// Maps each list type to the controller class that BuildController creates; a type missing
        /// here makes the dictionary lookup throw.
        /// </summary>
        private static readonly Dictionary<RankListType, Type> ListControllerTypeMapper = new Dictionary<RankListType, Type>
        {
            { RankListType.CollapsedList,   typeof(RankCollapsedController) },
            { RankListType.ExpandedList,   typeof(RankExpandedController) }
        };

        /// <summary>
        /// Child controllers already built, one per list type; ActivateListAsync restarts a cached
        /// one instead of building it again.
        /// </summary>
        private readonly Dictionary<RankListType, RankListControllerBase> _cache = new Dictionary<RankListType, RankListControllerBase>();

        private readonly IControllerFactory _controllerFactory;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IRanksInfoProvider _ranksInfoProvider;
        private readonly IRankItemViewProvider _rankItemViewProvider;
        private readonly IRanksCommunicationService _ranksCommunicationService;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private IControlComponentHolder _historyRackControlComponent;

        private RankListType _activeList;

        public RankTabsController(IControllerFactory controllerFactory
                                 ,IBingoRoomLayoutView bingoRoomLayoutView
                                 ,BingoEventAggregator eventAggregator
                                 ,IRanksInfoProvider ranksInfoProvider
                                 ,IRankItemViewProvider rankItemViewProvider
                                 ,IRanksCommunicationService ranksCommunicationService)
        {
            _controllerFactory = controllerFactory;
            _eventAggregator = eventAggregator;
            _ranksInfoProvider = ranksInfoProvider;
            _rankItemViewProvider = rankItemViewProvider;
            _ranksCommunicationService = ranksCommunicationService;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The controller can be stopped or disposed while the pool initialises, so the check
            // below skips the rest of the setup in that case.
            await _rankItemViewProvider.InitPoolAsync(StopToken);

            if (IsControllerDead)
            { return;}

            ActivateInitialList(_ranksInfoProvider.InfoModel.IsRankListCollapsed
                ? RankListType.CollapsedList
                : RankListType.ExpandedList);
            
            _eventAggregator.Room.OnShowBallsRack.Subscribe(OnShowCollapsedList);
            _eventAggregator.Room.OnShowCardsRack.Subscribe(OnShowCollapsedList);

            // The rack state node is looked up by name; ExpandAsync, ExpandImmediately and
            // Collapse drive its states.
            _historyRackControlComponent = _bingoRoomLayoutView.GetNode<AbstractNode>(
                "rack_pl_states") as IControlComponentHolder;

            // When starting expanded, the rack is hidden without animation so that the layout
            // matches the list at once.
            if (_activeList == RankListType.ExpandedList)
            {
                ExpandImmediately();
            }

            RankView.TopPlaceButtonClicked += OnShowExpandedListBtnClicked;
        }

        protected override void OnStop()
        {
            RankView.TopPlaceButtonClicked -= OnShowExpandedListBtnClicked;

            _eventAggregator.Room.OnShowBallsRack.Unsubscribe(OnShowCollapsedList);
            _eventAggregator.Room.OnShowCardsRack.Unsubscribe(OnShowCollapsedList);
        }

        protected override void OnDispose()
        {
            RankView.UserListPlaceholder.RemoveAllChildren();
        }

        private async void OnShowExpandedListBtnClicked()
        {
            // Buttons stay disabled until the switch, including any rack animation, has finished,
            // so a second click cannot start an overlapping switch.
            RankView.DisableTopRankButtons();

            if(_activeList == RankListType.ExpandedList)
            {
                // Collapsing moves the rack to its show state at once, while expanding first
                // awaits the hide animation before the list changes.
                Collapse();
                await ActivateListAsync(RankListType.CollapsedList);
            }
            else
            {
               await ExpandAsync();
               await ActivateListAsync(RankListType.ExpandedList);
            }

            RankView.EnableTopRankButtons();
        }

        protected RankListControllerBase BuildController(RankListType listTypeKey)
        {
            return _controllerFactory.CreateExByType<RankListControllerBase>(
                type: ListControllerTypeMapper[listTypeKey])
                .Set<RankListControllerBase>(c => { c.UserListPlaceholder = RankView.UserListPlaceholder; })
                .Set<RankListControllerBase>(c => { c.RankUserTableModel = RankUserTableModel; })
                .Build();
        }

        /// <summary>
        /// Builds the first list without stopping anything or sending a rank state; calling it
        /// again with a type already cached throws from Dictionary.Add.
        /// </summary>
        protected void ActivateInitialList(RankListType listTypeKey)
        {
            var controller = BuildController(listTypeKey);
            AddController(controller);
            _cache.Add(listTypeKey, controller); 
            _activeList = listTypeKey;
        }

        protected async Task ActivateListAsync(RankListType listTypeKey)
        {
            if(_activeList == listTypeKey || DisposeToken.IsCancellationRequested)
            {
                return;
            }

            // Sends true when switching to the collapsed list and false for the expanded one.
            _ranksCommunicationService.SendRankState(listTypeKey == RankListType.CollapsedList);
            
            // The current controller is captured before _activeList changes. Because _activeList
            // is set before any await, a repeated request for the same type returns early while
            // that type is still being built.
            _cache.TryGetValue(_activeList,out var currentController);
            _activeList = listTypeKey;

            if (_cache.TryGetValue(listTypeKey, out var controller))
            {
                currentController?.Stop();
                
                controller.Start();
            }
            else
            {
                // An uncached controller is built on a background thread. Only when that completes
                // is the old list stopped and the new one added and cached; otherwise neither list
                // is touched.
                var result = await AsyncOps.TryOnBackgroundThread(() => BuildController(listTypeKey), StopToken);

                if(result.IsCompleted)
                {
                    currentController?.Stop();

                    AddController(result.Result);
                    
                    _cache.Add(listTypeKey, result.Result);
                }
            }
        }

        private async void OnShowCollapsedList()
        {
            await ActivateListAsync(RankListType.CollapsedList);
        }

        private Task ExpandAsync()
        {
            return _historyRackControlComponent.ToStateAsync("hide");
        }

        private void ExpandImmediately()
        {
            _historyRackControlComponent.ToState("hide_static");
        }
        
        private void Collapse()
        {
            _historyRackControlComponent.ToState("show");
        }
    }
}
