/*
 * V2 collection tooltip with a single set of show, hide, static and default states, and a coins
 * text that shows either the collection reward or "Completed!". The constructor may place a reward
 * view in the reward container and sets the initial coins text. It hooks the base state handlers
 * and subscribes to the progress repository and the fake panel button. Later, progress updates
 * from the repository refresh the coins text until the collection counts as complete. UpdatePanel
 * switches the text to "Completed!" once it does, and a click on the fake panel button hides the
 * panel.
 */
using System.Linq;
using BB.Assets;
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using IColorDataProvider = BB.Slots.Common.Ui.IColorDataProvider;

namespace BB.Slots.Common.Ui.Top.Presenters.V2
{
    internal class CollectionTooltipV2Presenter : CollectionTooltipPresenterBase
    {
        /// <summary>
        /// Shown instead of the reward amount once the collection counts as complete.
        /// </summary>
        private const string CompletedText = "Completed!";
        
        private readonly ButtonNode _fakePanelButton;
        private readonly BitmapTextNode _coinsTextNode;
        private readonly Collection _cityItemsCollection;
        
        private readonly ICityCollectionProgressDataRepository _collectionProgressRepository;
        
        private readonly AbstractState _showState;
        private readonly AbstractState _hideState;
        private readonly AbstractState _staticState;
        private readonly AbstractState _defaultState;
        
        public CollectionTooltipV2Presenter(ControlNode panel, 
            ButtonNode fakePanelButton, 
            ClickAnywhereNode clickAnywhereNode, 
            IRewardViewFactory rewardViewFactory, 
            ISlotUserSession slotSession, 
            ISlotStateProvider slotStateProvider,
            MachineEventsAggregator aggregator, 
            BB.Features.User.Inventory.Collections.ICollectionsEventProducer eventProducer,
            ICollectionDescriptionFactory descriptionsFactory,
            ContainerNode rewardContainer, 
            BitmapTextNode coinsTextNode, 
            Collection cityItemsCollection,
            RewardModel collectionCompleteReward, 
            ICityCollectionProgressDataRepository collectionProgressRepository) 
            : base(panel, clickAnywhereNode, rewardViewFactory, slotSession, slotStateProvider, aggregator, eventProducer, 
                descriptionsFactory)
        {
            _fakePanelButton = fakePanelButton;
            _coinsTextNode = coinsTextNode;
            _cityItemsCollection = cityItemsCollection;
            _collectionProgressRepository = collectionProgressRepository;


            // The reward view is built only when a reward is given and the factory supports it,
            // and it is sized to the reward container's bounding rectangle.
            if(collectionCompleteReward != null && rewardViewFactory.IsSupported(collectionCompleteReward))
            {
                var view = rewardViewFactory.Create(collectionCompleteReward.Type, new BB.Features.Rewards.Options
                {
                    Id = collectionCompleteReward.ItemId,
                    Size = rewardContainer.BoundingRect.Size(),
                });
                
                rewardContainer.AddChild(view);
            }
            
            // If the collection is not complete and the repository has no reward, the text node
            // keeps whatever text it already had.
            if(IsCollectionCompleted())
            {
                _coinsTextNode.ChangeText(CompletedText);
            }else
            {
                if (_collectionProgressRepository.TryGetCollectionReward(out var reward))
                {
                    _coinsTextNode.ChangeText(reward.ToCommaSeparatedString());
                }
                    
            }

            _showState = Panel.StateMachine.FindStateById("show");
            _hideState = Panel.StateMachine.FindStateById("hide");
            _staticState = Panel.StateMachine.FindStateById("static");
            _defaultState = Panel.StateMachine.FindStateById("default");
            
            _showState.Entering += ShowStateOnEntering;
            _hideState.Entered += HideStateOnEntered;
            _staticState.Entered += StaticStateOnEntered;
            _defaultState.Entered += DefaultStateOnEntered;

            _collectionProgressRepository.CityCollectionProgressUpdated += OnUpdateCityCollectionProgress;
            
            // HidePanel takes no arguments, so the button click calls it directly.
            _fakePanelButton.Clicked += HidePanel;
        }
        
        private void OnUpdateCityCollectionProgress(int value)
        {
            // Once the collection is complete, progress updates are ignored so that "Completed!"
            // stays on screen.
            if(IsCollectionCompleted()) return;
            
            _coinsTextNode.ChangeText(value.ToCommaSeparatedString());
        }
        
        protected override void UpdatePanel(CollectionItem item)
        {
            // The base update runs first; the coins text is then replaced only if the collection
            // now counts as complete.
            base.UpdatePanel(item);

            if (IsCollectionCompleted())
            {
                _coinsTextNode.ChangeText(CompletedText);
            }
        }

        protected override void ShowPanel()
        {
            // The same "show" state is used whether or not bonus spins are active.
            Panel.ToState("show");
        }

        protected override void HidePanel()
        {
            Panel.ToState("hide");
        }

        private bool IsCollectionCompleted()
        {
            // ExpireEvent collections count as complete when every item Exists, and all others
            // when every item IsCollected. Enumerable.All returns true for no items, so an empty
            // collection counts as complete.
            return _cityItemsCollection.PostCompleteAction == PostCollectionCompleteAction.ExpireEvent 
                ? _cityItemsCollection.Items.All(i => i.Exists) 
                : _cityItemsCollection.Items.All(i => i.IsCollected);
        }

        public override void Dispose()
        {
            // Detaches everything the constructor attached before base.Dispose runs.
            _fakePanelButton.Clicked -= HidePanel;
            _collectionProgressRepository.CityCollectionProgressUpdated -= OnUpdateCityCollectionProgress;
            
            _showState.Entering -= ShowStateOnEntering;
            _hideState.Entered -= HideStateOnEntered;
            _staticState.Entered -= StaticStateOnEntered;
            _defaultState.Entered -= DefaultStateOnEntered;
            
            base.Dispose();
        }
    }
}
