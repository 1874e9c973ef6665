namespace BB.Slots.Common.Flow.Modules.Common.Processors
{
	/// <summary>
	/// Data a flow processor makes from a spin result; the flow nodes read it by its type.
	/// </summary>
	public interface IFlowProcessorData
	{
	}
}
