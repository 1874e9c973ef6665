/*
 * Plays the extra tutorial animation after cards are bought on the buy-cards screen. The tooltip's
 * flying digit shows 1 or 2 cards, moves under the widget and plays, then the widget runs its
 * collect animation, and the widget is kept out of the fade while this happens.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
	internal class FtueBcsChooseCardWithExtraAnimationsStep : FtueBcsChooseCardsStep
	{
		public FtueBcsChooseCardWithExtraAnimationsStep(
			TutorialStepId id,
			Func<int, string> tooltipNameFactory,
			TooltipParams fingerTooltipParams
		) : base(id, tooltipNameFactory, fingerTooltipParams)
		{
		}

		protected override async Task ProcessCardsBoughtAsync(
			IFtueBcsTutorialStepContext context, FtueBcsChooseCardsStepConfig config,
			ITutorialTooltip tooltip, bool isOneCard)
		{
			TutorialFadeHolder fadeHolder = context.CreateFade(0f);
			ContainerNode widgetViewNode = ((IContentView) config.WidgetView).Content;
			ControlNode flyingDigit = ((IContentView) tooltip).Content.FindByIdAndVerify<ControlNode>("flying_digit");
			IControlComponentHolder digitStates = ((IContentView) tooltip).Content.FindByIdAndVerify<IControlComponentHolder>("digit_states");
			IDedicatedRenderExclusion[] exclusions =
			{
				new WidgetsFromRegularExclusion(widgetViewNode),
			};
			digitStates.ToState(isOneCard ? "1" : "2");
			// The reparenting and the exclusions are both tied to the using block and are disposed
			// when it ends, including on the early return.
			using (flyingDigit.SwapParent(widgetViewNode))
			using (fadeHolder.AddExclusions(exclusions))
			{
				await flyingDigit.ToStateAsync("play");
				// If the controller was stopped during the digit animation, the fade is removed
				// and the collect animation is skipped.
				if (context.Controller.StopToken.IsCancellationRequested)
				{
					context.RemoveFade();
					return;
				}
				await config.WidgetView.CollectAnimationAsync();
				context.RemoveFade();
			}
		}
	}
}
