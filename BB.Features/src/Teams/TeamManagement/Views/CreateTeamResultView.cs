/*
 * Popup reporting a created team: it shows the team name and a caller-supplied logo view inside a
 * placeholder frame. A "hideRequested" event on the popup states node closes it with no result
 * value.
 */
using BB.Assets;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal class CreateTeamResultView : Popup<Unit>, ICreateTeamResultView
    {
        private readonly AbstractTextRendererNode _teamName;
        private readonly ContainerNode _logoPlaceholder;
        private RemoteResourceContentView _logoView;

        public CreateTeamResultView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _teamName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("team_name");
            _logoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");
            rootNode.FindByIdAndVerify<ControlNode>("popup_states").AddEventHandler("hideRequested", _ => DoClose(Unit.Nothing));
        }

        public void SetupView(string teamName, RemoteResourceContentView logoView)
        {
            // A second call detaches the previously added logo view before adding the new one, so
            // the placeholder holds one logo at a time.
            if (_logoView is not null)
            {
                _logoPlaceholder.RemoveChild(_logoView);
            }

            _logoView = logoView;
            _logoPlaceholder.AddChild(_logoView);

            _teamName.SetText(teamName);
        }

        protected override void OnDispose()
        {
            // The logo view is only detached from the placeholder here, not destroyed.
            _logoPlaceholder.RemoveChild(_logoView);

            base.OnDispose();
        }
    }
}
