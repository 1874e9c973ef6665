/*
 * Defines three kinds of asset model, each tagged with its AssetType by its constructor and each
 * giving a text Description.
 */
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.Assets.Models
{
    public abstract class AssetModel
    {
        public readonly AssetType Type;

        protected AssetModel(AssetType type)
        {
            Type = type;
        }

        public abstract string Description { get; }
    }

    class ClientAssetModel : AssetModel
    {
        public readonly string Id;

        /// <summary>
        /// Computed on each read by passing Id through GetContentNodeKey.
        /// </summary>
        public string BundleId => BB.Assets.ResourceMetadataUtils.GetContentNodeKey(Id);

        public ClientAssetModel(string id) : base(AssetType.Client)
        {
            Id = id;
        }

        public override string Description => Id;
    }

    public class RegulatorAssetModel : AssetModel
    {
        public readonly string Id;
        public readonly string Revision;

        /// <summary>
        /// Example: id "pack" and revision "7" give BundleId "pack/7" and AssetPath
        /// "pack/7/scene.object".
        /// </summary>
        public string BundleId => Id + "/" + Revision;
        public string AssetPath => BundleId + "/scene.object";


        public RegulatorAssetModel(string id, string revision) : base(AssetType.Regulator)
        {
            Id = id;
            Revision = revision;
        }

        public override string Description => "BundleId:" + BundleId;
    }

    class StyleUiAssetModel : AssetModel
    {
        public readonly StyleUiModel StyleUiModel;

        public StyleUiAssetModel(StyleUiModel styleUiModel) : base(AssetType.StyleUi)
        {
            StyleUiModel = styleUiModel;
        }

        /// <summary>
        /// Null when StyleConfig is null, because of the ?. operator.
        /// </summary>
        public override string Description => StyleUiModel.StyleConfig?.ResourcePath;
    }
}
