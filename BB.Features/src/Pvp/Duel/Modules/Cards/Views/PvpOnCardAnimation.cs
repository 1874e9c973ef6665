using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents PvpOnCardAnimation represented as a view.
    /// </summary>
    /// <seealso cref="IPvpOnCardAnimation" />
    public class PvpOnCardAnimation : UiControl, IPvpOnCardAnimation
    {
        private readonly IControlComponentHolder _animationStates;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpOnCardAnimation" /> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="contentManager">The content manager.</param>
        public PvpOnCardAnimation(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The holder must be a node with id "bingo" inside the given root, or the verified
            // lookup fails.
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo");
        }

        /// <inheritdoc />
        public Task ShowAsync() => _animationStates.ToStateAsync("play");
    }
}
