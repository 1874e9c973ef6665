/*
 * Node kinds for stylizers; no member is 0, so default(NodeType) matches none of them.
 */
namespace BB.Features.StyleUi.StyleApplying.Common
{
    public enum NodeType
    {
        Text = 1,
        Container = 2,
        Control = 3
    }
}
