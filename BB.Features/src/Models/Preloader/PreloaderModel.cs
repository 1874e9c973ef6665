/*
 * Names a preloader asset by id and revision and builds its splash path only when both are
 * present.
 */
namespace BB.Features.Models.Preloader
{
    public class PreloaderModel
    {
        public readonly string AssetId;
        public readonly string AssetRevision;

        public PreloaderModel(string assetId, string assetRevision)
        {
            this.AssetId = assetId;
            this.AssetRevision = assetRevision;
        }

        public bool IsValid => string.IsNullOrWhiteSpace(this.AssetId) == false && string.IsNullOrWhiteSpace(this.AssetRevision) == false;

        /// <summary>
        /// Joins id and revision with a colon, e.g. "a1" and "7" give "a1:7"; it is null when
        /// either is null, empty or whitespace.
        /// </summary>
        public string SplashPathId => this.IsValid ? $"{this.AssetId}:{this.AssetRevision}" : null;
    }
}
