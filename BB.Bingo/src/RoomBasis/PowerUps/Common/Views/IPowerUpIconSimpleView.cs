/*
 * Marker interface that adds nothing to IPowerUpIconView but gives the simple icon view a type of
 * its own.
 */
using BB.Features.PowerUps.Views;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Views
{
    public interface IPowerUpIconSimpleView : IPowerUpIconView
    {
    }
}
