/*
 * Special box view for the round summary: it finds the special box state node once at construction
 * and returns tasks that move it to its show or hide state.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
	internal class HammerSummarySpecialBoxView : RoundSummaryPartialViewBase, IHammerSummarySpecialBoxView
	{
		const string PlayState = "show";
		const string HideState = "hide";

		const string StatesNodeId = "special_box";

		readonly IControlComponentHolder _stateChangeNode;

		public HammerSummarySpecialBoxView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_stateChangeNode = _rootNode.FindById<IControlComponentHolder>(StatesNodeId);
		}

		public Task PlayAsync() => _stateChangeNode.ToStateAsync(PlayState);

		public Task HideAsync() => _stateChangeNode.ToStateAsync(HideState);
	}
}
