/*
 * Wraps a stars widget whose "stars" holder is looked up at construction. PlayAsync switches it to
 * the "play" state and completes when that state change does.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.LevelUp.Views
{
	internal class LevelUpPopupWidgetStarsView : UiControl, ILevelUpPopupWidgetStarsView
	{
		public LevelUpPopupWidgetStarsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_starsStates = rootNode.FindById<IControlComponentHolder>("stars");
		}
		
		public Task PlayAsync() => _starsStates.ToStateAsync("play");
		
		private readonly IControlComponentHolder _starsStates;
	}
}
