/*
 * Pantry pass option extended with a cooldown time and a tier id.
 */
using System;

namespace BB.Features.Models.Rewards
{
	public class PantryPassBenefitRewardOptionsModel : PantryPassRewardOptionsModel
	{
		public readonly DateTime CooldownTime;
		public readonly int TierId;
		
		/// <summary>
		/// Note that duration comes last here, while the base constructor takes it right after
		/// endTime.
		/// </summary>
		public PantryPassBenefitRewardOptionsModel(string id, int amount, DateTime endTime, DateTime cooldownTime, int tierId, TimeSpan duration) 
			: base(id, amount, endTime, duration)
		{
			CooldownTime = cooldownTime;
			TierId = tierId;
		}
	}
}
