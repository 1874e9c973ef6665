/*
 * Dauber view exposing its node, with write-only setters for its path and colour.
 */
namespace BB.Features.Passport.Elements.Daubers
{
    using BB.Assets;
    using Monosyne;
    using Monosyne.Scene.V3;

    public interface IDauberView : IContentView 
    {
        ContainerNode DauberNode { get; }
        string DauberPath { set; }
        Color Color { set; }
    }
}
