/*
 * Error context for game link failures, reporting DomainCode.GameLinks with the domain message
 * "game_links" and a caller-supplied description.
 */
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class LinkActionErrorContext : ErrorContextBase
    {
        public readonly string description;

        public LinkActionErrorContext(string errorDescription)
	{
			description = errorDescription;
	}

        public override DomainCode DomainCode => DomainCode.GameLinks;

        public override string DomainMessage => "game_links";
    }
}
