/*
 * Gives the direction of a progress update. Decrease is the zero default, so an unset value reads
 * as a decrease.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
	public enum UpdateProgressType
	{
		Decrease,
		Increase,
	}    	
}
