/*
 * Error context for a featured view, identified by asset and path: "a.swf" and "/x" give
 * "asset:a.swf, path:/x".
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FeaturedSystem
{
    public class FeaturedViewErrorContext : ErrorContextBase
    {
        public string asset;
        public string path;

        public FeaturedViewErrorContext(string asset, string path)
        {
            this.asset = asset;
            this.path = path;
        }
        public override DomainCode DomainCode => DomainCode.FeaturedSystem;
        public override string DomainMessage => $"asset:{asset}, path:{path}";
    }
}
