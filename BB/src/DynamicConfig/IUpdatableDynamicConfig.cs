/*
 * Extends the library's dynamic config with a flag telling whether it has been initialized.
 */
using DynamicConfig;

namespace BB.DynamicConfig
{
	public interface IUpdatableDynamicConfig : global::DynamicConfig.IDynamicConfig
	{
		bool IsInitialized { get; }
	}
}
