/*
 * Error context for the featured system that reports a feature view's asset and owner id together
 * as one domain message.
 */
namespace BB.Features.FeaturedSystem
{
    using BB.Features.ErrorHandling.ErrorReporter;

    public class FeatureViewErrorContext : ErrorContextBase
    {
        public readonly ulong view_owner_id;

        public readonly string asset;

        public FeatureViewErrorContext(ulong viewOwnerId, string asset)
        {
            this.view_owner_id = viewOwnerId;
            this.asset = asset;
        }

        public override DomainCode DomainCode
        {
            get { return DomainCode.FeaturedSystem; }
        }

        public override string DomainMessage
        {
            get
            {
                // With asset "banner" and owner 42 the message reads "asset:banner, owner:42"; a
                // null asset prints as an empty value.
                return string.Format(
                    "asset:{0}, owner:{1}",
                    this.asset,
                    view_owner_id);
            }
        }
    }
}
