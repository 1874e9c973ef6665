/*
 * Shared base for all pick game results; the game controllers are registered under this result
 * type.
 */
using BB.Controllers;
using JetBrains.Annotations;

namespace BB.Slots.Features.PickGames.Common.Controllers.Results
{
	internal abstract class PickGameResultBase : ControllerResultBase
	{
		protected PickGameResultBase([NotNull] ControllerBase controller) : base(controller)
		{
		}
	}
}
