/*
 * Star effect shown over a rewards placeholder. PlayAsync moves the stars holder into its play
 * state and completes when that transition does.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards.Views
{
    internal class LoginRewardsWidgetStarsView : UiControl, ILoginRewardsWidgetStarsView
    {
        private readonly IControlComponentHolder _starsStates;

        public LoginRewardsWidgetStarsView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            // Looked up with FindById, unlike the FindByIdAndVerify lookups in the other login
            // rewards views.
            _starsStates = rootNode.FindById<IControlComponentHolder>("stars");
        }

        public Task PlayAsync()
        {
            return _starsStates.ToStateAsync("play");
        }
    }
}
