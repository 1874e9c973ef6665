/*
 * Renders turn-in symbols for one chat message. SetMessage rebuilds the render infos from the
 * message's turn-in levels, fetching a symbol per level from the provider and scaling it against
 * the slot size. At render time each info's wrapper refreshes the counter text, and the node is
 * positioned and scaled before it is returned.
 */
using BB.Assets.Nodes;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Events;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages.Views
{
    /// <summary>
    /// Keeps the wrapper next to the node so the counter text can be refreshed when the node is
    /// prepared.
    /// </summary>
    internal class TurnInRenderNodeInfo : EmoticonRenderNodeInfo
    {
        public readonly TurnInSymbolWrapper NodeWrapper;


        public TurnInRenderNodeInfo(TurnInSymbolWrapper nodeWrapper, Vector2D position, Vector2D scale)
            : base(nodeWrapper.Node, position, scale)
        {
            NodeWrapper = nodeWrapper;
        }
    }


    internal class TurninSymbolNode : ReferenceRenderNodeBase<TurnInRenderNodeInfo, AbstractNode>
    {
        private readonly ITurnInSymbolProvider _symbolProvider;
        private MessageViewModel _model;


        public TurninSymbolNode(Game game, ITurnInSymbolProvider symbolProvider) : base(game, null)
        {
            _symbolProvider = symbolProvider;
        }


        public void SetMessage(MessageViewModel model)
        {
            _model = model;
            CreateInfos();
        }


        protected override AbstractNode PrepareNode(TurnInRenderNodeInfo info)
        {
            info.NodeWrapper.Actualize();
            info.Node.TransformModel.Position = info.Position;
            info.Node.TransformModel.Scale = info.Scale;

            return info.Node;
        }


        private void CreateInfos()
        {
            // Infos are cleared first, so a null message leaves nothing to draw.
            Infos.Clear();
            if (_model != null)
            {
                foreach (var turnInModel in _model.TurnInLevels)
                {
                    var emoticon = _symbolProvider.GetTurnInSymbol(turnInModel.Level);

                    // Missing or disposed symbol nodes are skipped instead of drawn.
                    if (emoticon != null && !emoticon.Node.IsDisposed)
                    {
                        var mode = StretchMode.Uniform;
                        var direction = StretchDirection.UpOnly;
                        var orginalSize = new SizeF(turnInModel.Size);
                        var destSize = new SizeF(emoticon.Node.BoundingRect.Size());
                        // Uniform stretch that may only enlarge, computed from the slot size and
                        // the node's bounding size.
                        var scale = Stretch.CalculateScale(mode, direction, ref orginalSize, ref destSize);

                        Infos.Add(new TurnInRenderNodeInfo(emoticon, turnInModel.Position, scale));
                    }
                }
            }
        }
    }
}
