/*
 * Server ingredient special state: not special, active, inactive or default.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
	public enum IngredientSpecialStateType
	{
		NotSpecial = 0,
		ActiveSpecial = 1,
		InactiveSpecial = 2,
		Default = 3
	}
}
