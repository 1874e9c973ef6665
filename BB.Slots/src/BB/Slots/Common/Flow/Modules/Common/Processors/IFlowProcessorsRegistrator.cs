/*
 * Edits the processor set by type; the new() constraint lets the registrator create the appended
 * or replacement instance itself.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Processors
{
	public interface IFlowProcessorsRegistrator
	{
		void AppendProcessor<T>() where T : IFlowProcessor, new();
		void ReplaceProcessor<TOld, TNew>() where TOld : IFlowProcessor where TNew : IFlowProcessor, new();
		void RemoveProcessor<T>() where T : IFlowProcessor;
	}
}
