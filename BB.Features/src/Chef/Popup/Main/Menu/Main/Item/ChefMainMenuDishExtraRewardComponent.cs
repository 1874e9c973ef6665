/*
 * Shows a dish's extra credit reward. The old credit amount is written into every text node that
 * has the matching id, and an indexed animation state is played whose return to the "main" state
 * can be awaited.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefMainMenuDishExtraRewardComponent : IChefMainMenuDishExtraRewardComponent
	{
		private readonly List<AbstractTextRendererNode> _oldCreditTextNodes;
		private readonly IControlComponentHolder _extraDishRewardAnimationStates;

		public ChefMainMenuDishExtraRewardComponent(ContainerNode rootNode)
		{
			_oldCreditTextNodes = rootNode.FindAllById<AbstractTextRendererNode>("tf_credits_reward_old");
			_extraDishRewardAnimationStates = rootNode.FindById<IControlComponentHolder>("benefit_anim");
		}

		public void SetData(ExtraDishRewardModel extraDishReward)
		{
			// A null reward leaves the old-credit text nodes showing whatever they last held.
			if (extraDishReward != null)
			{
				// Only the old credit reward should be set here.
				// The new one will be animated.
				string oldRewardText = extraDishReward.OriginalCredits.ToCommaSeparatedString();
				_oldCreditTextNodes.ForEach(n => n.ChangeText(oldRewardText));
			}
		}

		public Task AnimateExtraDishRewardAsync(int index, CancellationToken cancellationToken)
		{
			// The state name is built from the index; for example, index 2 selects "anim_2". The
			// state is set before the wait begins, and the returned task is the wait for "main"
			// wrapped with the token by WithFastCancellationSafe.
			_extraDishRewardAnimationStates.ToState("anim_" + index.ToString());
			Task waitForAnimationTask = _extraDishRewardAnimationStates.WaitForStateAsync("main");
			return waitForAnimationTask.WithFastCancellationSafe(cancellationToken);
		}
	}
}
