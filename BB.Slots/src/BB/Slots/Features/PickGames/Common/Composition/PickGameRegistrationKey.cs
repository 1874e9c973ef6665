/*
 * Lookup key made of a city id and a controller type. It compares by value, so separately created
 * keys with equal parts find the same registration.
 */
using System;

namespace BB.Slots.Features.PickGames.Common.Composition
{
	public class PickGameRegistrationKey
	{
		public readonly int CityId;
		public readonly Type GameType;

		public PickGameRegistrationKey(int cityId, Type gameType)
		{
			CityId = cityId;
			GameType = gameType;
		}
		
		public override int GetHashCode()
		{
			unchecked
			{
				// Example: CityId 2 gives (5161 + 2) * 397 = 2,049,711, plus the type's hash code;
				// unchecked lets large sums wrap instead of throwing.
				return (13 * 397 + CityId.GetHashCode()) * 397 + GameType.GetHashCode();
			}
		}

		public override bool Equals(object other)
		{
			return other is PickGameRegistrationKey key &&
			       key.GameType == GameType &&
			       key.CityId == CityId;
		}
	}
}
