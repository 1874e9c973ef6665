/*
 * Turns producer-side calls into event raises for subscribers, where each Dispatch method invokes
 * one event, passing on the rewards it received or no arguments. Every event starts with an empty
 * handler, so dispatching with no subscribers does nothing and never throws on null.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External
{
	internal class ChefEventDispatcher : IChefEventProducer, IChefEventDispatcher
	{
		public void DispatchIngredientsClaimed(RewardModel[] rewards)
		{
			IngredientsClaimed.Invoke(rewards);
		}

		/// <summary>
		/// A ready pantry pass benefit is announced as LobbyProcessingRequested, so lobby
		/// processing subscribers are the ones woken here.
		/// </summary>
		public void DispatchPantryPassBenefitReady()
		{
			LobbyProcessingRequested.Invoke();
		}
		
		public void DispatchPantryPassClaimed(RewardModel[] rewards)
		{
			PantryPassClaimed.Invoke(rewards);
		}

		public void DispatchOpenPantryPass()
		{
			OpenPantryPassRequested.Invoke();
		}

		public void DispatchWateringMultiplierReceived()
		{
			WateringMultiplierReceived.Invoke();
		}

		public void DispatchExtraDishRewardLimitedReceived(RewardModel[] rewards)
		{
			ExtraDishLimitedRewardReceived.Invoke(rewards);
		}

		/// <summary>
		/// The seeded empty lambdas cannot be removed by outside code, so the Invoke calls above
		/// stay non-null even after every subscriber unsubscribes.
		/// </summary>
		public event Action<RewardModel[]> IngredientsClaimed = _ => { };
		public event Action LobbyProcessingRequested = () => { };
		public event Action<RewardModel[]> PantryPassClaimed = _ => { };
		public event Action OpenPantryPassRequested = () => { };
		public event Action WateringMultiplierReceived = () => { };
		public event Action<RewardModel[]> ExtraDishLimitedRewardReceived = _ => {};
	}
}
