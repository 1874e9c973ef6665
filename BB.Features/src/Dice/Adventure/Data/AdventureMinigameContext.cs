/*
 * Adventure-mode minigame context: it passes the model, boosts manager and save-up source
 * unchanged to the shared dice base and reports dice-points highlighting as always off.
 */
using BB.Features.Boosts;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.SaveUpGame;

namespace BB.Features.Dice.Adventure.Data
{
	internal class AdventureMinigameContext : DiceMinigameContextBase, IAdventureMinigameContext
	{
		public AdventureMinigameContext(AdventureMinigameModel model, IBoostsManager boostsManager, SaveUpGameSource source)
			: base(model, boostsManager, source)
		{
		}


		public override bool IsDicePointsHighlightEnabled => false;
	}
}
