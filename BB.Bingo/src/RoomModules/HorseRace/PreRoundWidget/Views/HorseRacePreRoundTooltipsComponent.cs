/*
 * Shows the bot's tooltips. The big tooltip has a winning variant and a losing variant that share
 * one state holder, each with its own text label. The small tooltip has a single label and show
 * and hide states.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
	internal class HorseRacePreRoundTooltipsComponent : IHorseRacePreRoundTooltipsComponent
	{
		private readonly IControlComponentHolder _botBigTooltipStates;
		private readonly AbstractTextRendererNode _botWinningText;
		private readonly AbstractTextRendererNode _botLosingText;

		private readonly IControlComponentHolder _botSmallTooltipStates;
		private readonly AbstractTextRendererNode _botSmallTooltipText;

		public HorseRacePreRoundTooltipsComponent(
			ContainerNode rootNode)
		{
			_botBigTooltipStates = rootNode.FindById<IControlComponentHolder>("tooltips_bot");
			_botWinningText = rootNode.FindById<AbstractTextRendererNode>("bot_funny_text");
			_botLosingText = rootNode.FindById<AbstractTextRendererNode>("bot_angry_text");

			_botSmallTooltipStates = rootNode.FindById<IControlComponentHolder>("tooltip");
			_botSmallTooltipText = rootNode.FindById<AbstractTextRendererNode>("bot_tooltip_text");
		}

		public void ShowBotWinningBigTooltipWithText(string text)
		{
			// The text is set before the state switch so the tooltip already has its new text when
			// it appears.
			_botWinningText.SetText(text);
			// Winning uses "bot_funny" and losing uses "bot_angry" on the same holder, so showing
			// one replaces the other.
			_botBigTooltipStates.ToState("bot_funny");
		}

		public void ShowBotLosingBigTooltipWithText(string text)
		{
			_botLosingText.SetText(text);
			_botBigTooltipStates.ToState("bot_angry");
		}

		public void HideBotBigTooltip(string text)
		{
			// Returns to "default", which is the same state for both variants.
			_botBigTooltipStates.ToState("default");
		}

		public void ShowBotSmallTooltipWithText(string text)
		{
			_botSmallTooltipText.SetText(text);
			_botSmallTooltipStates.ToState("show");
		}

		public void HideBotSmallTooltip()
		{
			_botSmallTooltipStates.ToState("hide");
		}
	}
}
