/*
 * Treats two RewardModel instances as equal when Newtonsoft produces identical JSON text for them.
 * The hash is taken from the same JSON string, which keeps GetHashCode consistent with Equals.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using Newtonsoft.Json;

namespace BB.Features.Models.Utils
{
	public class RewardModelEqualityComparer : IEqualityComparer<RewardModel>
	{
		public bool Equals(RewardModel x, RewardModel y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}

			// Reached only when the references differ, so two nulls were already handled above;
			// exactly one null means unequal.
			if (x == null || y == null)
			{
				return false;
			}
			
			return JsonConvert.SerializeObject(x) == JsonConvert.SerializeObject(y);
		}

		public int GetHashCode(RewardModel obj)
		{
			return JsonConvert.SerializeObject(obj).GetHashCode();
		}
	}
}
