/*
 * A paged table view that raises ColorChanged, sets the active dauber by path, recolors it, and
 * returns an IDisposable from ShowOverlay.
 */
using System;
using BB.Features.Infra;
using Monosyne;

namespace BB.Features.Inventory.CustomDaubers.Views
{
    public interface ICustomDaubersTabView : IPaginalView, ITableView
    {
        event Action<Color> ColorChanged;

        void SetActiveDauberView(string path);
        void ChangeActiveDauberViewColor(Color color);
        IDisposable ShowOverlay();
    }
}
