using BB.Features.ErrorHandling;

namespace BB.Features.Communication.Gifts.Dto
{
	/// <summary>
	/// Statuses a command of a gift send response can carry besides 200.
	/// </summary>
	public static class CommandStatus
	{
		public const int ERROR_RECIPE_INGREDIENT_NOT_TRADABLE = Errors.ChefIngredientNotTradable;
	}
}
