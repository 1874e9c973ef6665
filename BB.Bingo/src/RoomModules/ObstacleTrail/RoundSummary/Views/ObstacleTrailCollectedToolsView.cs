/*
 * Shows the tools collected in a round as a round-summary panel. SetMode picks the mode visuals,
 * SetTools fills item slots with tool types and amounts, SetBingosCount writes the bingo counter,
 * and ShowAsync plays "show". When the timeline emits "startFlyTools", the tools holder moves to a
 * state chosen by how many tools were set, so SetTools must run before that event.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views
{
	using System.Threading.Tasks;
	using System.Threading;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using System.Collections.Generic;

	internal class ObstacleTrailCollectedToolsView : RoundSummaryPartialViewBase, IObstacleTrailCollectedToolsView
	{
		private readonly IControlComponentHolder _summaryStates;
		private readonly IControlComponentHolder _toolStates;
		/// <summary>
		/// Slots matched by the "item_{0}" pattern, used in parallel with _toolAmountTextNodes;
		/// SetTools writes model i into slot i.
		/// </summary>
		private readonly ControlNode[] _tools;
		private readonly AbstractTextRendererNode _bingosAmountTextNode;
		private readonly AbstractTextRendererNode[] _toolAmountTextNodes;
		private int _toolsAmount;

		public ObstacleTrailCollectedToolsView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager
		) : base(rootNode, contentManager)
		{
			_summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
			_toolStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tools");
			_tools = rootNode.FindByIdPattern<ControlNode>("item_{0}").ToArray();
			_bingosAmountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter");
			// Each "value_{0}" node must contain a "text" child, which receives the displayed
			// amount.
			_toolAmountTextNodes = rootNode.FindByIdPattern<AbstractNode>("value_{0}")
				.Select((node) => node.FindByIdAndVerify<AbstractTextRendererNode>("text")).ToArray();
			rootNode.AddEventHandler("startFlyTools", (_) => StartFlyTools());
		}

		public void SetMode(int modeIndex)
		{
			_summaryStates.ToState($"mode_{modeIndex}");
		}

		public void SetTools(IReadOnlyList<ObstacleTrailToolModel> toolModels)
		{
			// Remembered for StartFlyTools; slots past this count are not touched.
			_toolsAmount = toolModels.Count;
			for (int i = 0; i < _toolsAmount; i++)
			{
				var toolModel = toolModels[i];
				_tools[i].ToState($"tool_{toolModel.ToolType}");
				_toolAmountTextNodes[i].SetText(toolModel.Amount.ToCommaSeparatedString());
			}
		}

		public void SetBingosCount(int bingosCount)
		{
			// For example, 3 bingos shows "x3".
			_bingosAmountTextNode.SetText($"x{bingosCount}");
		}

		public Task ShowAsync(CancellationToken token)
		{
			return _summaryStates.ToStateAsync("show", token);
		}

		private void StartFlyTools()
		{
			// For example, two tools set earlier select "tools_amount_2".
			_toolStates.ToState($"tools_amount_{_toolsAmount}");
		}
	}
}
