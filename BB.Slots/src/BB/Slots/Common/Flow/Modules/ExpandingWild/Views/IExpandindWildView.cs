/*
 * City view that expands the node with a given id into a named state, taking a stop token.
 */
using BB.Slots.Common.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Views
{
	internal interface IExpandindWildView : ISlotCityView
	{
		Task ExpandAsync(string nodeId, string stateName, CancellationToken stopToken);
	}
}
