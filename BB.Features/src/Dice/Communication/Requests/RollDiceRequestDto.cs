using BB.Features.Communication.Common.Model;

namespace BB.Features.Dice.Communication.Requests
{
    public class RollDiceRequestDto : AuthenticatedRequestBase
    {
		/// <summary>
		/// Dice id
		/// </summary>
       	public int diceId;

       	/// <summary>
       	/// Sent together with the dice id with every roll request.
       	/// </summary>
       	public string configurationHash;

		/// <summary>
		/// Automatically carries out all rolls. 
		/// </summary>
       	public bool isAutoRoll;
    }
}
