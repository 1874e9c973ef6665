/*
 * Leaderboard friend tip view that finds a name text field and a button by id in the given root
 * node. SetFriendName fills the name. Clicking the button runs the base class's OnTipClicked.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageLeaderBoardFriendTipView : ChefMainPageTipViewBase
    {
        private readonly AbstractTextRendererNode _friendName;
        private readonly AbstractButtonNode _button;

        public ChefMainPageLeaderBoardFriendTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _friendName = rootNode.FindById<AbstractTextRendererNode>("tf_friend_name");
            _button = rootNode.FindById<AbstractButtonNode>("lb_button");
            // The handler is attached in the constructor and removed in OnDispose, so it stays
            // attached for the view's whole lifetime.
            _button.Clicked += OnTipClicked;
        }

        public void SetFriendName(string name)
        {
            _friendName.SetText(name);
        }

        protected override void OnDispose()
        {
            // The handler is removed before the base dispose runs.
            _button.Clicked -= OnTipClicked;
            base.OnDispose();
        }
    }
}
