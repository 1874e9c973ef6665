/*
 * Lays gallery users out as a single row with one column per user, so ColumnsCount equals the
 * number of users; UserViewModels exposes the backing array.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Common
{
    using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.ViewModels;
    using BB.Features.Infra;

    internal class ColoringGalleryUsersTableModel : TableModel<ColoringGalleryUserViewModel>
    {
        public ColoringGalleryUsersTableModel(ColoringGalleryUserViewModel[] items) : base(1, items.Length, items)
        {
        }

        public ColoringGalleryUserViewModel[] UserViewModels
        {
            get { return Items; }
        }
    }
}
