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
    /// Represents PvpOnSquareAnimation represented as a view.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpOnSquareAnimation" />
    internal class PvpOnSquareAnimation : UiControl, IPvpOnSquareAnimation
    {
        private readonly IControlComponentHolder _animationStates;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpOnSquareAnimation"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="contentManager">The content manager.</param>
        public PvpOnSquareAnimation(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The root must contain a "square_animation" node; the verified lookup fails
            // otherwise.
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("square_animation");
        }

        /// <inheritdoc />
        public Task ShowAsync() => _animationStates.ToStateAsync("play");
    }
}
