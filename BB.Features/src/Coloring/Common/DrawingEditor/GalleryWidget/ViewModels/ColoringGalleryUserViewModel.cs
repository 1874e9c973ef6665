/*
 * Wraps one gallery user for a table cell; DoClick raises Clicked with that user's model, and the
 * empty default handler lets the call run with no subscribers.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.ViewModels
{
    using System;
    using BB.Features.Coloring.Common.Models;
    internal class ColoringGalleryUserViewModel
    {
        public readonly ColoringGalleryUserModel UserModel;

        public event Action<ColoringGalleryUserModel> Clicked = _ => { };

        public ColoringGalleryUserViewModel(ColoringGalleryUserModel userModel)
        {
            UserModel = userModel;
        }

        public void DoClick()
        {
            Clicked(UserModel);
        }
    }
}
