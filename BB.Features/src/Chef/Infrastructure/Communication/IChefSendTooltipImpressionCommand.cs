/*
 * Declares a synchronous report, returning void, of a tooltip impression identified by a string
 * type.
 */
namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefSendTooltipImpressionCommand
	{
		void Execute(string impressionType);
	}
}
