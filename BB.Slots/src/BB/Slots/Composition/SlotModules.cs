/*
 * Supplies the slot composition modules lazily, machine registrations first and then pick games
 * and selection games, creating fresh module instances on every enumeration.
 */
using System.Collections.Generic;
using BB.Features.Composition.Infra;
using BB.Slots.Features.PickGames.Common.Composition;
using BB.Slots.Features.SelectionGames.Composition;

namespace BB.Slots.Composition
{
	/// <inheritdoc />
	public class SlotModules : IModules
	{
		/// <inheritdoc />
		public IEnumerable<ICompositionModule> Modules
		{
			get
			{
				yield return new MachineModule();
				yield return new PickGamesModule();
				yield return new SelectionGamesModule();
			}
		}
	}
}
