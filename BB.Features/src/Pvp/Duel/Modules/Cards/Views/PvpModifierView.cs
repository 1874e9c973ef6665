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
    /// Represent the square's modifier (dauber or star) as a view.
    /// </summary>
    /// <seealso cref="BB.Assets.UiControl" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpModifierView" />
    internal class PvpModifierView : UiControl, IPvpModifierView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PvpModifierView"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="contentManager">The content manager.</param>
        public PvpModifierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The same "dauber_states" node drives both daub and star modifiers, so both prefabs
            // must contain it.
            ModifierStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dauber_states");
        }

        /// <summary>
        /// Gets the modifier states.
        /// </summary>
        /// <value>The modifier states.</value>
        protected IControlComponentHolder ModifierStates { get; }

        /// <inheritdoc />
        public void StartAppearAnimation() => ModifierStates.ToState("appear_daub");
    }
}
