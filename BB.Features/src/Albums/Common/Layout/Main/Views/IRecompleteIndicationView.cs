/*
 * Shared by the main and set page views to display a recomplete round number.
 */
namespace BB.Features.Albums.Common.Layout.Main.Views
{
    public interface IRecompleteIndicationView
    {
        void ShowRound(int round);
    }
}
