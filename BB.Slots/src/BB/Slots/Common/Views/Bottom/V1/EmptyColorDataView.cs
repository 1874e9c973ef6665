/*
 * Colour data source with no colour data: it wraps the given root as content and answers every id
 * with UiColor.White, giving plain white with a transparent offset.
 */
using BB.Assets;
using BB.Slots.Common.Ui;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Bottom.V1
{
    internal class EmptyColorDataView : ContentViewBase, IColorDataView
    {
        public EmptyColorDataView(ContainerNode root)
        {
            Content = root;
        }

        public override ContainerNode Content { get; }

        public UiColor GetUiColor(string containerId)
        {
            return UiColor.White;
        }
    }
}
