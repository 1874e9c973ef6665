/*
 * Group of flow nodes that registers under a parent group and accepts child node infos.
 */
using BB.Slots.Common.Flow.Graph;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
	internal interface INodeGroup
	{
		void Register(INodeGroup parent);
		void RegisterChild(FlowNodeInfo child);
	}
}
