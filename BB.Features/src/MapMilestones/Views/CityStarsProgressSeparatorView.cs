/*
 * A data-less scroll item that separates city cards in the list. It reports its height and size
 * from the root node's bounds, and its VerticalOffset moves only the inner separator container.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Features.MapMilestones.Views
{
    public class CityStarsProgressSeparatorView : UiControl, IDataView<object>, IScrollItem
    {
        private readonly ControlNode _separatorContainer;
        
        public CityStarsProgressSeparatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _separatorContainer = _rootNode.FindById<ControlNode>("separator_container");
            
            Views = new[] {rootNode};
        }

        public float Height => _rootNode.BoundingRect.Height;
        
        /// <summary>
        /// Write-only; it shifts the inner container without changing the root node's position.
        /// </summary>
        public float VerticalOffset
        {
            set => _separatorContainer.TransformModel.PositionY = value;
        }

        public IReadOnlyList<GameComponent> Views { get; }
        
        public Size ItemSize => _rootNode.BoundingRect.Size();
        
        /// <summary>
        /// The model is ignored, so any item bound to a separator slot renders the same way.
        /// </summary>
        public void SetData(object model, int tag = 0)
        {
            //nothing
        }
    }
}
