/*
 * Fills promo content from the PiggyInfoModel promotion whose Id matches promoId: text fields
 * matched by node id, a countdown timer, and rewards. Each method looks up the promotion on its
 * own and does nothing when no promotion matches. Text binding skips any matching containers that
 * lie inside the exclusion nodes.
 */
using BB.Features.Models.Piggy;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Piggy.Common.Views
{
	internal class PiggyPromoFieldsBinder : IPiggyPromoFieldsBinder
	{
		private readonly ISimpleSetupRewardsCommand _simpleSetupRewardsCommand;

		public PiggyPromoFieldsBinder(ISimpleSetupRewardsCommand simpleSetupRewardsCommand)
		{
			_simpleSetupRewardsCommand = simpleSetupRewardsCommand;
		}

		public void BindFields(ContainerNode content, PiggyInfoModel data, int promoId, params ContainerNode[] exclusions)
		{
			var promo = data.Promotions.FirstOrDefault(p => p.Id == promoId);

			if (promo == null)
			{
				return;
			}

			foreach (var field in promo.Fields)
			{
				// Each field's Name is used as a container node id, and its Value goes into that
				// container's value_field child. For example, a field named "price" updates every
				// "price" container outside the exclusions.
				ChangeNodesText(content, exclusions, field.Name, "value_field", field.Value);
			}
		}

		public bool TryBindTimer(ContainerNode content, PiggyInfoModel data, int promoId, out Countdown timer)
		{
			var promo = data.Promotions.FirstOrDefault(p => p.Id == promoId);

			if (promo != null)
			{
				// Timers may be null. Only the first PiggyPromotion timer is used.
				var timerSetup = promo.Timers?.FirstOrDefault(t => t.Type == Communication.Dto.PiggyTimerType.PiggyPromotion);

				if (timerSetup != null)
				{
					return PiggyViewsUtils.TryCreateTimer(content, timerSetup.EndDate.ToDateTime(), "promo_countdown_cont", out timer);
				}
				else
				{
					// With no promo timer, the countdown container is disabled and the method
					// returns false with a null timer.
					PiggyViewsUtils.TryDisableTimer(content, "promo_countdown_cont");
				}
			}

			timer = null;
			return false;
		}

		public void BindRewards(IRewardsComponent rewardsComponent, PiggyInfoModel data, int promoId)
		{
			if (rewardsComponent != null)
			{
				var promo = data.Promotions.FirstOrDefault(p => p.Id == promoId);

				if (promo != null)
				{
					_simpleSetupRewardsCommand.Execute(rewardsComponent, promo.Rewards.Select(r => r.Reward));
				}
			}
		}

		private static void ChangeNodesText(ContainerNode content, IEnumerable<ContainerNode> exclusions, string containerNodeId, string textNodeId, string text)
		{
			// Containers found under any exclusion node are removed from the content's matches
			// before their text is changed.
			var excludedContainers = exclusions.SelectMany(e => e.FindAllById<AbstractNode>(containerNodeId));

			foreach (var container in content.FindAllById<AbstractNode>(containerNodeId).Except(excludedContainers))
			{
				container.ChangeText(text, textNodeId);
			}
		}
	}
}
