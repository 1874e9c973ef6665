/*
 * Error context for a feature structure, identified only by structure id and asset; unlike
 * FeatureErrorContext, the domain code is supplied by the caller.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FeaturedSystem
{
    public class FeatureStructureErrorContext : ErrorContextBase
    {
        public ulong structure_id;
        public string asset;

        private readonly DomainCode _domainCode;

        public override DomainCode DomainCode => _domainCode;
        /// <summary>
        /// Id 7 gives "feature_structure:7".
        /// </summary>
        public override string DomainMessage => $"feature_structure:{structure_id}";

        public FeatureStructureErrorContext(ulong structure_id, string asset, DomainCode domainCode)
        {
            this.structure_id = structure_id;
            this.asset = asset;
            _domainCode = domainCode;
        }
    }
}
