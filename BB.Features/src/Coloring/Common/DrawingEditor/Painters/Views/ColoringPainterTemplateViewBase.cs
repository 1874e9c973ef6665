/*
 * Base for painter list item views used as scroll items. It binds the painter_btn button to the
 * current view model's click, exposes the root node as the single view, and sizes the item from
 * the root's bounding rectangle at construction. SetData stores the view model, chooses the button
 * state from its flags and marks it processed.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Views
{
    internal abstract class ColoringPainterTemplateViewBase<TViewModel> : UiControl, IDataView<TViewModel>, IScrollItem
        where TViewModel : ColoringPainterViewModelBase
    {
        protected TViewModel ViewModel { get; private set;}

        private readonly AbstractButtonNode _buttonNode;

        protected ColoringPainterTemplateViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _buttonNode = ((AbstractNode) _rootNode).FindById<AbstractButtonNode>("painter_btn")
                .VerifyElementNotNull("painter_btn");
            _buttonNode.Clicked += () => ViewModel.TryDoClick();

            Views = new[] {rootNode};
            ItemSize = rootNode.BoundingRect.Size();
        }

        #region IScrollItem implementation

        public IReadOnlyList<GameComponent> Views { get; }
        public Size ItemSize { get; }

        #endregion

        #region IDataView implementation

        public virtual void SetData(TViewModel viewModel, Int32 tag = default)
        {
            ViewModel = viewModel;
            // Disabled wins, so a disabled selected item shows dis. A selected item shows selected
            // the first time it is rendered after becoming selected, and up2 on later SetData
            // calls while nothing has changed, because MarkProcessed below sets IsProcessed.
            // Anything else shows up.
            _buttonNode.ToState(viewModel.IsDisabled
                ? "dis"
                : viewModel.IsSelected
                    ? viewModel.IsProcessed
                        ? "up2"
                        : "selected"
                    : "up");
            viewModel.MarkProcessed();
        }

        #endregion
    }
}
