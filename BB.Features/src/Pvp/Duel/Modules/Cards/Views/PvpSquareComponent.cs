/*
 * Wraps one button node of a card grid as a square: it forwards clicks tagged with the square's
 * index, writes the number into every matching text node, swaps the modifier view held in the
 * dauber placeholder and maps the current and previous modifier to a text state. The modifier view
 * is owned by this component once set, since the next SetModifier removes it with dispose mode.
 * Event blocking is scoped through the returned disposable.
 */
using BB.Assets;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents PVP card's square as a component.
    /// </summary>
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpSquareComponent" />
    internal class PvpSquareComponent : IPvpSquareComponent
    {
        /// <summary>
        /// Click source and event-blocking target for this square.
        /// </summary>
        private readonly AbstractButtonNode _rootNode;
        /// <summary>
        /// Looked up without verification, unlike the card views that use FindByIdAndVerify.
        /// </summary>
        private readonly IControlComponentHolder _textStates;
        /// <summary>
        /// Holds at most the one modifier view tracked in _modifierView.
        /// </summary>
        private readonly ContainerNode _dauberPlaceholder;

        /// <summary>
        /// Starts unset; replaced on each SetModifier.
        /// </summary>
        private IContentView _modifierView;

        /// <inheritdoc />
        public event Action<int> Clicked = a => { };

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpSquareComponent"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="index">The square's index.</param>
        public PvpSquareComponent(AbstractButtonNode rootNode, int index)
        {
            _textStates = rootNode.FindById<IControlComponentHolder>("text_states");
            _dauberPlaceholder = rootNode.FindById<ContainerNode>("dauber_ph");
            // The index is captured here so handlers learn which square was clicked without a
            // lookup.
            rootNode.Clicked += () => Clicked(index);
            _rootNode = rootNode;
            Index = index;
        }

        /// <inheritdoc />
        public int Index { get; }

        /// <inheritdoc />
        public AbstractNode Container => _rootNode;

        /// <inheritdoc />
        public bool IsDaubed { get; set; }

        /// <inheritdoc />
        public void SetText(string text)
        {
            // Every node with id "numbers" gets the same text, so layered text renderers stay in
            // sync.
            _rootNode.FindAllById<AbstractTextRendererNode>("numbers").ForEach(n => n.SetText(text));
        }

        /// <inheritdoc />
        public void SetModifier(IContentView view)
        {
            // The old view is removed with dispose mode before the new one is added, so a replaced
            // view is not reused.
            _dauberPlaceholder.RemoveChild(_modifierView, ComponentRemoveMode.Dispose);
            _dauberPlaceholder.AddChild(view);

            _modifierView = view;
        }

        /// <inheritdoc />
        public void SetTextStyle(PvpSquareModifier modifier, PvpSquareModifier previousModifier)
        {
            // Example: Daub after Hammer shows "daub", while Daub after Mole falls to default and
            // shows "empty", as do Mole and FreeSpace.
            switch (modifier)
            {
                case PvpSquareModifier.None:
                    _textStates.ToState("default_text");
                    break;
                case PvpSquareModifier.Daub when (previousModifier != PvpSquareModifier.Mole):
                    _textStates.ToState("daub");
                    break;
                case PvpSquareModifier.Hammer:
                    _textStates.ToState("whack_a_mole");
                    break;
                default:
                    _textStates.ToState("empty");
                    break;
            }
        }

        /// <inheritdoc />
        public IDisposable BlockEvents()
        {
            _rootNode.BlockEvents = true;

            // Disposing sets BlockEvents back to false whatever it was before, so nested blocks
            // unblock on the first dispose.
            return new Disposable(() => _rootNode.BlockEvents = false);
        }
    }
}
