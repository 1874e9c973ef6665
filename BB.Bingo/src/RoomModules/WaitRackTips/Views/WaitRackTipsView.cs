/*
 * Carousel view that shows one tip at a time in a current placeholder and slides in another
 * through a next placeholder. Button clicks are forwarded as NextButtonClicked and
 * PreviousButtonClicked. TipShowed fires each time a tip lands in the current slot. ShowTips has
 * to run before ShowNextTip or ShowPreviousTip, because a switch removes the tip stored by the
 * previous show.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WaitRackTips.Views
{
	internal class WaitRackTipsView : UiControl, IWaitRackTipsView
	{
		/// <summary>
		/// Driven through the states show, hide, default, static, next and previous.
		/// </summary>
		private readonly IControlComponentHolder _tipsStates;
		private readonly IControlComponentHolder _tipsVisibility;
		
		private readonly ContainerNode _currentTipPlaceHolder;
		private readonly ContainerNode _nextTipPlaceHolder;
		
		private readonly AbstractButtonNode _nextTipButton;
		private readonly AbstractButtonNode _previousTipButton;
		
		private IWaitRackTip _currentTip;

		/// <summary>
		/// Starting with empty handlers lets the view raise these events without a null check.
		/// </summary>
		public event Action NextButtonClicked = () => {};
	    public event Action PreviousButtonClicked = () => { };
	    public event Action TipShowed = () => { };

		public WaitRackTipsView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
			: base(rootNode, contentManager)
		{
			_tipsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tips_states");
			_tipsVisibility = rootNode.FindByIdAndVerify<IControlComponentHolder>("tips_visibility");
		    _currentTipPlaceHolder = rootNode.FindByIdAndVerify<ContainerNode>("current_tip_ph");
		    _nextTipPlaceHolder = rootNode.FindByIdAndVerify<ContainerNode>("next_tip_ph");
			_nextTipButton =  rootNode.FindByIdAndVerify<AbstractButtonNode>("next_btn");
			_previousTipButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("previous_btn");
			_nextTipButton.Clicked += () => NextButtonClicked();
			_previousTipButton.Clicked += () => PreviousButtonClicked();
		}

		public void ShowTips(IWaitRackTip startingTip)
		{
			_tipsVisibility.ToState("visible");
			_currentTip = startingTip;
			_currentTipPlaceHolder.AddChild(startingTip);
			_tipsStates.ToState("show");
			startingTip.SetAnimatedState();
			TipShowed();
		}

		public void HideTips()
		{
			_tipsStates.ToState("hide");
		}

		public void ShowDefault()
		{
			_tipsVisibility.ToState("visible");
			_tipsStates.ToState("default");
		}

		/// <summary>
		/// Because this is async void, the caller cannot tell when the transition has finished.
		/// </summary>
		public async void ShowNextTip(IWaitRackTip tipToShow)
		{
			await ShowAnotherTipAsync(tipToShow, "next");
		}

		public async void ShowPreviousTip(IWaitRackTip tipToShow)
		{
			await ShowAnotherTipAsync(tipToShow, "previous");
		}

		private async Task ShowAnotherTipAsync(IWaitRackTip tipToShow, string state)
		{
			// Both buttons stay disabled for the whole transition so a click cannot start an
			// overlapping switch. The handles are disposed when the block exits, even if an
			// exception is thrown.
			using (_nextTipButton.Disable())
			using (_previousTipButton.Disable())
			{
				tipToShow.SetEmptyState();
				_nextTipPlaceHolder.AddChild(tipToShow);
				tipToShow.SetAnimatedState();
				// Waits for the transition animation to end before moving any nodes, so the
				// outgoing tip stays visible while it plays.
				await _tipsStates.ToStateAsync(state);
				// The incoming tip then moves from the next slot into the current slot, and the
				// carousel returns to its static state.
				_currentTipPlaceHolder.RemoveChild(_currentTip);
				_nextTipPlaceHolder.RemoveChild(tipToShow);
				_currentTipPlaceHolder.AddChild(tipToShow);
				_tipsStates.ToState("static");
				// Remembered so the next switch knows which tip to remove from the current slot.
				_currentTip = tipToShow;
				TipShowed();
			}
		}
	}
}
