/*
 * Shows one active city as a scroll item: a clickable card with a remote title image, a star
 * progress bar and a state switch for hiding stars. Node lookups are verified at construction, and
 * a remote resource node is added under the logo placeholder to load the title image. SetData
 * binds a view model, pushing its title path, star count and star visibility into those nodes.
 * Clicks are forwarded to whichever model is currently bound.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.MapMilestones.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.MapMilestones.Views
{
    public class CityStarsProgressTemplateView : UiControl, IDataView<MilestoneActiveCityViewModel>, IScrollItem
    {
        private readonly ControlNode _cityStates;
        private readonly ProgressBarNode _cityStarsProgress;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;     
        
        private MilestoneActiveCityViewModel _activeCityViewModel;

        public CityStarsProgressTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader) : base(rootNode, contentManager)
        {
            var btnOpenCity = rootNode.FindByIdAndVerify<ButtonNode>("open_city_button");
            _cityStates = btnOpenCity.FindByIdAndVerify<ControlNode>("city_states");
            _cityStarsProgress = _cityStates.FindByIdAndVerify<ProgressBarNode>("city_stars_progress");
            var logoPlaceholder = _cityStates.FindByIdAndVerify<ContainerNode>("logo_placeholder");
            
            Views = new[] {rootNode};

            // The Original stretch mode keeps the loaded image at its own size instead of fitting
            // it to the placeholder.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, loader)
            {
                StretchMode = StretchMode.Original
            };
            logoPlaceholder.AddChild(_remoteResourceNode);
            
            // The lambda reads the field at click time, so after rebinding, clicks reach the
            // latest model; SetData must run before the button can be clicked.
            btnOpenCity.Clicked += () =>  _activeCityViewModel.RaiseClicked();
        }
        
        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => Content.BoundingRect.Size();

        public void SetData(MilestoneActiveCityViewModel model, int tag = 0)
        {
            _activeCityViewModel = model;
            // Setting the path makes the remote node load that resource, so reusing the view for
            // another city swaps the image.
            _remoteResourceNode.Path = _activeCityViewModel.TitlePath;
            _cityStarsProgress.Numeric.Value = _activeCityViewModel.Stars;
            // "default" shows the star progress, while "no_stars" is used when the model says
            // stars are hidden.
            _cityStates.ToState(_activeCityViewModel.ShowStars ? "default" : "no_stars");
        }
    }
}
