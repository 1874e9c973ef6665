/*
 * Control node options holding the target state name; null means the state is not changed.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Control
{
    using Common.Models;

    public class StyleControlNodeOptionsModel : StyleNodeOptionsModelBase
    {
        public readonly string State;

        public StyleControlNodeOptionsModel(string state)
        {
            State = state;
        }
    }
}
