/*
 * Wraps the round feature bar scene. A "character" control node drives its mode, catch, throw and
 * default states. The node's "flySymbolRequested" event is forwarded as SymbolFlyToCardsRequested,
 * and two child nodes supply the fly target and the fly start position.
 */
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using BB.MonosyneExt.Utils;
using Monosyne;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views
{
    internal class CommunalSymbolRoundFeatureBarView : UiControl, ICommunalSymbolRoundFeatureBarView
    {
        private readonly IControlComponentHolder _characterStates;
        private readonly AbstractNode             _symbolFlyStartNode;

        /// <summary>
        /// The no-op default lets the event be raised without a null check.
        /// </summary>
        public event Action SymbolFlyToCardsRequested = () => { };

        public CommunalSymbolRoundFeatureBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // All three ids must be present in the scene, since each one is looked up with
            // verification.
            SymbolFlyTarget   = rootNode.FindByIdAndVerify("fly_symbol_target");
            var characterStates = rootNode.FindByIdAndVerify<ControlNode>("character");
            _characterStates  = characterStates;
            // The scene's animation event is relayed here, so listeners only see the C# event.
            characterStates.AddEventHandler("flySymbolRequested", _ =>
            {
                SymbolFlyToCardsRequested();
            });
            _symbolFlyStartNode = rootNode.FindByIdAndVerify("fly_symbol_target_out");
        }

        public AbstractNode SymbolFlyTarget { get; }
        /// <summary>
        /// Reading this gives the current world position of "fly_symbol_target_out".
        /// </summary>
        public Vector2D SymbolFlyToCardsWorldPosition => _symbolFlyStartNode.TransformModel.WorldTransform.Position;

        public void SetMode(int modeIndex)
        {
            // Index 2, for example, switches the character to "mode_2".
            _characterStates.ToState($"mode_{modeIndex}");
        }

        public Task ShowCatchSymbolAnimationAsync()
        {
            return _characterStates.ToStateAsync("catch_symbol");
        }

        public Task ShowThrowSymbolAnimationAsync(CancellationToken token)
        {
            // The "default" transition is started without being awaited. The returned task is the
            // "anim_out" transition, which is the only one bound to the token.
            _ = _characterStates.ToStateAsync("default");
            return _characterStates.ToStateAsync("anim_out", token);
        }

        public void SetDefaultState()
        {
            _characterStates.ToState("default");
        }
    }
}
