/*
 * Binds a coming-soon city entry for a scrolling list. The constructor finds the city_states
 * control and exposes the root node as the only view, ItemSize reports the content's current
 * bounds, and SetData switches city_states between its star and starless states from the view
 * model.
 */
using BB;
using BB.Features.MapMilestones.Models;
using BB.Assets;
using BB.UI.ModelView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Views
{
    internal class ComingSoonTemplateView : UiControl, IDataView<ComingSoonCityViewModel>, IScrollItem
    {
        private readonly ControlNode _cityStates;

        public ComingSoonTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _cityStates = _rootNode.FindByIdAndVerify<ControlNode>("city_states");
            Views = new[] {_rootNode};
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(ComingSoonCityViewModel model, int tag = 0)
        {
            // A false ShowStars selects the no_stars state, and true selects default.
            _cityStates.ToState(model.ShowStars ? "default" : "no_stars");
        }
    }
}
