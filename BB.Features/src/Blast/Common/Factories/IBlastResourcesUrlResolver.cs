/*
 * Contract for turning a Blast resource type into an image URL, from either a ResourceInfoModel or
 * a relative path and hash.
 */
using BB.Features.Models;

namespace BB.Features.Blast.Common.Factories {
	public interface IBlastResourcesUrlResolver {
		string Resolve(BlastResourceType resourceType, ResourceInfoModel resourceInfo, string id = null);
		string Resolve(BlastResourceType resourceType, string relativePath, string hash, string id = null);
	}

	public enum BlastResourceType {
		/// <summary>
		/// In the resolver's tables, only the two cell kinds build their URLs with an id.
		/// </summary>
		MinigameCell,
		MinigameRevealedCell,
		MinigameLogo,
		MinigameExtraPick,
		MinigameExtraPicks,
		MinigameBackground,
		MinigameCentralPanelBackground,
		MinigameRightPanelBackground,
		MinigameExtraPickPanelBackground,
		MinigameProgressNonEligible,
	}
}
