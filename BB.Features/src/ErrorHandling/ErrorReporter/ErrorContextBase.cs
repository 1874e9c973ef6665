/*
 * Base for domain-specific error context attached to reports. DomainCode and DomainMessage are
 * kept out of JSON, and ReportBuilder copies DomainCode into domain_code itself. GetRawFields
 * returns one shared empty dictionary unless a subclass overrides it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    public abstract class ErrorContextBase
    {
        [JsonIgnore] public abstract DomainCode DomainCode { get; }

        [JsonIgnore] public abstract string DomainMessage { get; }

        private static readonly Dictionary<string, object> Empty = new Dictionary<string, object>();

        public virtual IReadOnlyDictionary<string, object> GetRawFields()
        {
            return Empty;
        }
    }
}
