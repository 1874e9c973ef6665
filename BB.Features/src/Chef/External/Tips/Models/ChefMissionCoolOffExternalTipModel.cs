/*
 * Mission cool-off tip model that carries, besides the shared fields, the time when the next
 * mission starts.
 */
using System;

namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefMissionCoolOffExternalTipModel : ChefExternalTipModel
	{
		public readonly DateTime NextMissionStartTime;
		public ChefMissionCoolOffExternalTipModel(int chefId, int showDurationMs, int tierId, DateTime nextMissionStartTime) : base(chefId, showDurationMs, tierId)
		{
			NextMissionStartTime = nextMissionStartTime;
		}
	}
}
