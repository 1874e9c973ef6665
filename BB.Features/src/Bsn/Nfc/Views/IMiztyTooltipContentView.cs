/*
 * Content view that shows a collected credits amount as a long.
 */
using BB.Assets;

namespace BB.Features.Bsn.Nfc.Views
{
    public interface IMiztyTooltipContentView : IContentView
    {
        void SetCollectedCredits(long amount);
    }
}
