/*
 * User entry type that adds nothing to UserDataModel.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoUserDataModel : UserDataModel
	{
	}
}
