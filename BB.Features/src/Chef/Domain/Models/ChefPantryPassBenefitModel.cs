/*
 * Extends a pantry pass with a cooldown time and a tier id, and widens equality and hashing to
 * include both.
 */
using System;

namespace BB.Features.Chef.Domain.Models
{
	public class ChefPantryPassBenefitModel : ChefPantryPassModel
	{
		public readonly DateTime CooldownTime;
		public readonly int TierId;

		public ChefPantryPassBenefitModel(string id, int amount, DateTime endTime, DateTime cooldownTime, int tierId, TimeSpan duration) : base(id, amount, endTime, duration)
		{
			CooldownTime = cooldownTime;
			TierId = tierId;
		}

		public bool Equals(ChefPantryPassBenefitModel other)
		{
			// Matches only when the base pass fields match and the cooldown and tier are also
			// equal.
			return base.Equals(other) && 
					CooldownTime.Equals(other.CooldownTime) && 
					TierId == other.TierId;
		}

		public override bool Equals(object obj)
		{
			// Any object that is not a benefit model compares unequal, including a plain
			// ChefPantryPassModel.
			return obj is ChefPantryPassBenefitModel other && Equals(other);
		}

		public override int GetHashCode()
		{
			// Folds cooldown and tier into the base hash with the same 397 pattern, keeping it in
			// line with Equals.
			return ((base.GetHashCode() * 397) ^ 
					CooldownTime.GetHashCode()) * 397 ^
					TierId;
		}
	}
}
