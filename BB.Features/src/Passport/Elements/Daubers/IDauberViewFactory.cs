/*
 * Creates dauber views by id and size, with the colour given directly or by id; the shadow is on
 * by default.
 */
namespace BB.Features.Passport.Elements.Daubers
{
    using Monosyne;

    public interface IDauberViewFactory
    {
        IDauberView Create(int dauberId, Color color, Size size, bool withShadow = true);
        IDauberView Create(int dauberId, int colorId, Size size, bool withShadow = true);
    }
}
