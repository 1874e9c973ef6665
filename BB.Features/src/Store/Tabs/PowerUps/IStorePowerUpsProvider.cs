/*
 * Exposes store powerup models keyed by PowerUpType.
 */
using System.Collections.Generic;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Models;

namespace BB.Features.Store.Tabs.PowerUps
{
	public interface IStorePowerUpsProvider
	{
		IDictionary<PowerUpType, StorePowerUpsModel> PowerUps { get; }
	}
}
