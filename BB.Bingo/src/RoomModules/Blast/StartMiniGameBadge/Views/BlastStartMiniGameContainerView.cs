/*
 * Container for the start-mini-game badge. It hosts a button view in its minigame_btn_ph
 * placeholder and passes clicks, extra-pick updates and the timer start between the controller and
 * that button.
 */
using System;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views
{
	internal class BlastStartMiniGameContainerView : UiControl, IBlastStartMiniGameContainerView
	{
		private readonly ContainerNode _placeholder;
		private IBlastStartMiniGameButtonView _buttonView;

		public event Action Clicked = () => { };

		public BlastStartMiniGameContainerView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_placeholder = rootNode.FindById<ContainerNode>("minigame_btn_ph");
		}

		/// <summary>
		/// SetExtraPicks and StartTimer dereference _buttonView, so this has to run first. Calling
		/// it again adds another child and another click forward.
		/// </summary>
		public void SetBadgeView(IBlastStartMiniGameButtonView buttonView)
		{
			_buttonView = buttonView;
			_placeholder.AddChild(_buttonView);
			_buttonView.Clicked += () => Clicked();
		}

		public void SetExtraPicks(int extraPicks)
		{
			_buttonView.SetExtraPicks(extraPicks);
		}

		public void StartTimer(DateTime expirationDate)
		{
			_buttonView.StartTimer(expirationDate);
		}
	}
}
