/*
 * Configures flow nodes in a single call.
 */
using BB.Slots.Common.Flow.Graph;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
	internal interface INodesPriorityConfig
	{
		void ConfigureNodes();
	}
}
