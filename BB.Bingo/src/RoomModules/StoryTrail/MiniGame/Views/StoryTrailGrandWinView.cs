/*
 * Plays a grand win popup animation and exposes its rewards component. When the popup node fires
 * its hide_popup event, ReadyToHide is raised so the owner knows the view may be hidden.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using Monosyne.Events;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
	internal class StoryTrailGrandWinView : UiControl, IStoryTrailGrandWinView
	{
        private readonly IControlComponentHolder _animationStates;

		/// <summary>
		/// Starts with an empty handler so the event can fire with no subscribers.
		/// </summary>
		public event Action ReadyToHide = () => {};
		
		public IRewardsComponent RewardsComponent { get; }

		public StoryTrailGrandWinView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
			contentManager)
		{
		    _animationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _rootNode.FindByIdAndVerify<ContainerNode>("popup")
		        .AddEventHandler("hide_popup", (Event e) => ReadyToHide());
            
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
		}
        
		public void Show()
		{
            // Only starts the win animation state; hiding waits for ReadyToHide.
            _animationStates.ToState("win_anim");
		}
	}
}
