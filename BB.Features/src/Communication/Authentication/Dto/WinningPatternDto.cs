/*
 * An empty data class with no fields to fill.
 */
namespace BB.Features.Communication.Authentication.Dto
{
	public class WinningPatternDto
	{
	}
}
