/*
 * Shows the quests list popup and completes with Unit once it closes. OnInitialize creates the
 * view. OnStart subscribes to QuestCompleted, shows the popup and, while a spinner is shown,
 * builds one description view per active quest into a single-row table model. The table is handed
 * to the view only after the view's ViewShowed event fires. A completed, non-cancelled popup
 * result has its link action processed. A QuestCompleted event closes the popup with Cancel,
 * OnStop unsubscribes and OnDispose disposes the view.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.CityFreeRounds;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.Inventory;
using BB.Features.Quests;
using BB.Features.Quests.Common;
using BB.Features.Quests.Views;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaskUtils = Core.Utils.TaskUtils;

namespace BB.Features.Quests.Controllers
{
    public class QuestsController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// The quest table has a single row, and its column count comes from the item count
        /// together with this value.
        /// </summary>
        private const int RowCount = 1;

        private readonly IUiFactory _uiFactory;
        private readonly IQuestsRepository _questsRepository;
        private readonly IQuestsDescriptionViewFactory _questsDescriptionViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly ILinkActionProcessor _linkActionProcessor;
        private readonly QuestsEventAggregator _eventAggregator;

        private IQuestsPopupView _questsPopupView;
        
        public QuestsController(
            IUiFactory uiFactory,
            IQuestsRepository questsRepository,
            IQuestsDescriptionViewFactory questsDescriptionViewFactory,
            IShowPopupCommand showPopupCommand,
            FreeRoundRewardFacade freeRoundRewardFacade,
            ILinkActionProcessor linkActionProcessor,
            QuestsEventAggregator eventAggregator)
        {
            _uiFactory = uiFactory;
            _questsRepository = questsRepository;
            _questsDescriptionViewFactory = questsDescriptionViewFactory;
            _showPopupCommand = showPopupCommand;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _linkActionProcessor = linkActionProcessor;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            _questsPopupView = _uiFactory.Create<IQuestsPopupView>();
        }

        /// <summary>
        /// The subscription is made before showing, so a quest completed while the list is open
        /// closes it. Complete runs only after the whole popup flow, including any link action, has
        /// ended.
        /// </summary>
        protected override async void OnStart()
        {
            _eventAggregator.QuestCompleted.Subscribe(OnQuestCompleted);
            
            await ShowQuestsPopupAsync();
            Complete(Unit.Nothing);
        }

        private void OnQuestCompleted()
        {
            // Reached through the QuestCompleted subscription made in OnStart, and closes the list
            // popup with the Cancel result.
            _questsPopupView.DoClose(QuestsPopupResult.Cancel);
        }

        protected override void OnStop()
        {
            _eventAggregator.QuestCompleted.Unsubscribe(OnQuestCompleted);
        }

        protected override void OnDispose()
        {
            _questsPopupView.Dispose();
        }

        /// <summary>
        /// Releases the description views already created when the controller stops while the table
        /// is being built.
        /// </summary>
        private static void DisposeObjects(IEnumerable<IDisposable> objects)
        {
            foreach (var objectToDispose in objects)
                objectToDispose.Dispose();
        }

        /// <summary>
        /// The ViewShowed task is created before the popup is requested so that the event cannot be
        /// missed. The table model is built under the spinner, and the quests are handed to the
        /// view only after it reports being shown. The using block disposes the table model once
        /// the popup result and any link action have been handled.
        /// </summary>
        private async Task ShowQuestsPopupAsync()
        {
            var popupShowedTask = TaskUtils.FromEvent(
                e => _questsPopupView.ViewShowed += e,
                e => _questsPopupView.ViewShowed -= e
            );

            var popupTask = _showPopupCommand.ShowPopupAsync<QuestsPopupResult>(_questsPopupView, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            QuestsTableModel tableModel;
            
            using (_questsPopupView.ShowSpinner())
                tableModel = await CreateTableModelAsync(); 

            using (tableModel)
            {
                await popupShowedTask;
                _questsPopupView.ShowQuests(tableModel);
                var popupResult = await popupTask;

                // Only a completed show whose result is not cancelled leads to processing the
                // result's action; any other outcome just ends the flow.
                if (popupResult.IsCompleted && !popupResult.Result.IsCancelled)                
                    await _linkActionProcessor.HandleAction(this, popupResult.Result.Action, null).Result();
            }
        }

        /// <summary>
        /// Ids start at 1 and have no gaps, because index advances only when a view was created.
        /// For example, three active quests where the second view is not completed give ids 1 and
        /// 2. If the controller stops mid-loop, the loop breaks, every view created so far is
        /// disposed and an empty table is returned.
        /// </summary>
        private async Task<QuestsTableModel> CreateTableModelAsync()
        {          
            var viewModels = new List<QuestViewModel>(_questsRepository.QuestsCount);
            var views = new Dictionary<int, IQuestDescriptionView>(_questsRepository.QuestsCount);
            var index = 1;

            foreach (var quest in _questsRepository.GetActiveQuests())
            {
                var questViewResult = await CreateDescriptionViewAsync(quest);

                if (questViewResult.IsCompleted)
                {
                    viewModels.Add(new QuestViewModel
                    {
                        Id = index,
                        Name = quest.Title,
                        Action = quest.Layout.LinkAction
                    });

                    views.Add(index, questViewResult.Result);
                    index++;
                }
                
                // Checked after each awaited view creation, so the work stops soon after the
                // controller stops.
                if (!IsControllerAlive)
                {
                    break;
                }
            }

            if (!IsControllerAlive)
            {
                DisposeObjects(views.Values);
                viewModels.Clear();
                views.Clear();
            }

            return new QuestsTableModel(
                RowCount,
                TableParameters.CalculateColumnsCeiling(viewModels.Count, RowCount),
                viewModels.ToArray(),
                views
            );
        }

        /// <summary>
        /// Chooses the FreeRound play button when the quest's city has free rounds and Play
        /// otherwise, then builds the view with the controller's stop token.
        /// </summary>
        private Task<OperationResult<IQuestDescriptionView>> CreateDescriptionViewAsync(Models.QuestModel model)
        {
            var playButtonType = PlayButtonType.Play;
            
            if (_freeRoundRewardFacade.HasFreeRounds(model.CityId))
                playButtonType = PlayButtonType.FreeRound;
            
            var questSettings = new QuestDescriptionViewSettings(playButtonType);
            return _questsDescriptionViewFactory.CreateAsync(model, ViewContext, questSettings, StopToken);
        }
    }
}
