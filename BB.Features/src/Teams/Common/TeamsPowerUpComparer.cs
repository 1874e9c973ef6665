/*
 * Orders power-up types by a fixed weight, smallest first. Types missing from the table weigh 0
 * and so sort before all listed ones.
 */
using System.Collections.Generic;
using BB.Features.PowerUps.Models;

namespace BB.Features.Teams.Common
{
	internal class TeamsPowerUpComparer : IComparer<PowerUpType>
	{
		private readonly Dictionary<PowerUpType, int> _powerUpWeights;

		public TeamsPowerUpComparer()
		{
			//weights should start from 1, 0 is default value for not matched power up tables
			_powerUpWeights = new Dictionary<PowerUpType, int>
			{
				{ PowerUpType.TreasureSquare, 1 },
				{ PowerUpType.SingleDaub, 2 },
				{ PowerUpType.DoubleXp, 3},
				{ PowerUpType.DoubleWinnings, 4},
				{ PowerUpType.DoubleDaub, 5},
				{ PowerUpType.SuperCharger, 6},
				{ PowerUpType.InstantWin, 7},
				{ PowerUpType.WildDaub, 8},
				{ PowerUpType.TripleDaub, 9}
			};
		}

		public int Compare(PowerUpType x, PowerUpType y)
		{
			// For example, TripleDaub against TreasureSquare compares 9 with 1 and returns a
			// positive value.
			return GetWeight(x).CompareTo(GetWeight(y));
		}

		private int GetWeight(PowerUpType type)
		{
			// Unlisted types fall back to 0, which is why the listed weights begin at 1.
			return _powerUpWeights.TryGetValue(type, out var weight) ? weight : 0;
		}
	}
}
