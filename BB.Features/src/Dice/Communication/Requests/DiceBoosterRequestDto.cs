/*
 * Authenticated request body whose only added field is a dice id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Dice.Communication.Requests
{
    public class DiceBoosterRequestDto : AuthenticatedRequestBase
    {
		/// <summary>
		/// Dice id
		/// </summary>
       	public int diceId;
    }
}
