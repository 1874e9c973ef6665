using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.StyleUi.Common.Models
{
	/// <summary>
	/// Immutable data class which holds StyleUi configuration and error status. 
	/// </summary>
	public class StyleUiModel
    {
	    /// <summary>
	    /// Unsupported configuration of StyleUi.
	    /// </summary>
	    public static readonly StyleUiModel Unsupported = new StyleUiModel(-1, StyleConfigConstructionStatus.NoErrors, null);

	    /// <summary>
	    /// Defines the StyleUi protocol version. 
	    /// </summary>
	    public readonly int ProtocolVersion;

	    /// <summary>
	    /// Shows if StyleUi configuration was constructed without errors or if some errors or warnings appeared.
	    /// </summary>
	    public readonly StyleConfigConstructionStatus ConfigConstructionStatus;

	    /// <summary>
	    /// Immutable data class which holds StyleUi configuration.
	    /// </summary>
	    public readonly StyleConfigsModel StyleConfig;

        public StyleUiModel(int protocolVersion, StyleConfigConstructionStatus configConstructionStatus, StyleConfigsModel styleConfig)
        {
            ProtocolVersion = protocolVersion;
            ConfigConstructionStatus = configConstructionStatus;
            StyleConfig = styleConfig;
        }

        /// <summary>
        /// The Unsupported instance uses -1, so it fails this check, as does version 0 from a
        /// payload missing protocol_version.
        /// </summary>
        public bool IsVersionSupported => ProtocolVersion >= 1;

	    public override string ToString()
	    {
		    return $"(construction status = {ConfigConstructionStatus}, protocol version = {ProtocolVersion})";
	    }
    }
}
