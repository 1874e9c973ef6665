/*
 * Locked-milestone popup that shows a milestone title, a remotely loaded city logo, a city stars
 * progress component and a bubble of grand-prize reward lines. The constructor looks up each child
 * node by id and builds the remote city node. Callers then fill the popup through the Title and
 * CityTitlePath setters and a single SetRewards call. OnDispose undoes what the popup attached: it
 * detaches the city node and the reward views, disposes the stars component, and only then calls
 * the base dispose.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CityTitle.Views;
using BB.Features.MapMilestones.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Renderers;

namespace BB.Features.MapMilestones.Popups
{
    public class MapMilestoneLockedPopup : Popup<Unit>, IMapMilestoneLockedPopup
    {
        private readonly ControlNode _cityLogoPlaceholder;
        private readonly ControlNode _rewardBubble;
        private readonly LinearLayoutGroupNode _rewardBubblePlaceholder;
        private readonly AbstractTextRendererNode _milestoneTitle;
        
        /// <summary>
        /// Created in the constructor and parented under the logo placeholder. It takes the
        /// placeholder's bounds and stretches uniformly, so a logo loaded from CityTitlePath is
        /// fitted to that rect.
        /// </summary>
        private readonly RemoteResourceNode<ICityTitleView> _cityNode;

        /// <summary>
        /// Null until SetRewards runs; OnDispose uses it to know which layout elements to remove.
        /// </summary>
        private IReadOnlyList<IMapMilestoneGrandPrizeLineView> _rewardViews; 
        
        public MapMilestoneLockedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader) : base(rootNode, contentManager)
        {
            var closeButton = _rootNode.FindByIdAndVerify<ButtonNode>("close_btn");
            
            var citiesPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("cities_container");
            _cityLogoPlaceholder = _rootNode.FindByIdAndVerify<ControlNode>("citylogo_placeholder");
            
            _rewardBubble = _rootNode.FindByIdAndVerify<ControlNode>("reward_bubble");
            _rewardBubblePlaceholder = _rewardBubble.FindByIdAndVerify<LinearLayoutGroupNode>("bubble_reward_ph");
            _milestoneTitle = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("milestone_num");
            
            HandleCloseButton(closeButton);
            _cityNode = new RemoteResourceNode<ICityTitleView>(Game, loader, true)
            {
                BoundingRect = _cityLogoPlaceholder.BoundingRect,
                StretchMode = StretchMode.Uniform
            };
            _cityLogoPlaceholder.AddChild(_cityNode);

            CityStarsProgressViewComponent = new CityStarsProgressViewComponent(citiesPlaceholder);
        }

        public ICityStarsProgressViewComponent CityStarsProgressViewComponent { get; } 

        public string Title { set => _milestoneTitle.SetText(value); }

        public string CityTitlePath
        {
            set => _cityNode.Path = value;
        }

        /// <summary>
        /// Accepts rewards only once: a second call throws, even if the first passed an empty list.
        /// With more than one line the bubble switches to its "two_line" state; with zero or one it
        /// keeps its current state. The views are added to the layout in list order.
        /// </summary>
        public void SetRewards(IReadOnlyList<IMapMilestoneGrandPrizeLineView> rewardViews)
        {
            if (_rewardViews != null)
            {
                throw new InvalidOperationException("Prizes already set");
            }

            _rewardViews = rewardViews;
            if(rewardViews.Count > 1)
            {
                _rewardBubble.ToState("two_line");
            }
            rewardViews.ForEach(r =>
            {
                _rewardBubblePlaceholder.AddLayoutElement(r);
            });
        }


        /// <summary>
        /// Teardown runs in reverse of setup, and the base dispose comes last, after the popup's
        /// own nodes are detached.
        /// </summary>
        protected override void OnDispose()
        {
            _cityLogoPlaceholder.RemoveChild(_cityNode);
            if (_rewardViews != null)
            {
                _rewardViews.ForEach(p => _rewardBubblePlaceholder.RemoveLayoutElement(p));
            }

            CityStarsProgressViewComponent.Dispose();
            base.OnDispose();
        }
    }
}
