namespace BB.Features.Facelift.World.Islands.Common
{
	/// <summary>
	/// Bundle ids and asset paths for islands, clouds, fog, milestones, backgrounds and anchors.
	/// </summary>
	public interface IIslandAssetPathProvider
	{
		string LoadingFogBundleId { get; }

		string GenericCloudsBundleId { get; }

		string MilestoneBundleId { get; }

		string IslandBackgroundBundleId { get; }

		string IslandAnchorsBundleId { get; }

		string GetIslandBundleId(string asset);

		string GetIslandPath(string asset);

		string GetLoadingFogPath();

		string GetCloudsBundleId(string asset);

		string GetMilestonePath();

		/// <summary>
		/// The cloud path is built from both the asset and the id.
		/// </summary>
		string GetCloudPath(string asset, string id);
		/// <summary>
		/// The scene of an island's whole clouds bundle (BB.App's WorldViewFactory loads it as one view).
		/// </summary>
		string GetCloudsPath(string asset);

		string GetIslandBackgroundPath();

		string GetIslandAnchorsPath();

		string GetConfigPath();
	}
}
