using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Common.Nodes
{
    // This node will back-up an AbstractNode into a rendered Texture so that it can animate/move around
    // WITHOUT creating a visual gap where the back-up'ed node was.
    // This node holds in memory a Texture for the duration that it resides within the node-tree.
    //
    // To show the back-up'ed node again:  call HideSnapshot().
    public class SnapshotNode : ContainerNode
    {
        private readonly TextureRendererNode _textureRendererNode;    // Displays image we get from detached Snapshottable node (but in RenderTarget).
        private readonly ScreenAlignmentNode _alignmentNode;          // Keep our RenderTarget centered so RenderTarget is fullScreen (and somewhat clipped by screen-edges).
        private readonly RenderTargetNode _renderTargetNode;          // Makes a snapshot of our Snapshottable node
        private readonly AbstractNode _snapshotableNode;              // Detached node we will render each update!

        /// <summary>
        /// The snapshot container starts as the parent of the node, so the node must not already
        /// have another parent.
        /// </summary>
        public SnapshotNode(AbstractNode snapshotableNode) :
          base( snapshotableNode.Game, sortingLayer: 2 )   // Snapshot (container) at sorting-layer = 2 (so this node will draw either before (or after) node that we detach to snapshot
        {
            _snapshotableNode = snapshotableNode;
            // The bounds are copied once here and do not follow later changes to the node.
            BoundingRect      = _snapshotableNode.BoundingRect;

            // Until ShowSnapshotAsync runs, the node draws normally inside this container.
            AddChild( _snapshotableNode );            // temporary add the node to be 'snapshot-ed'

            _alignmentNode = new ScreenAlignmentNode( _snapshotableNode.Game, sortingLayer: 3 ) // To keep RenderTarget always full-screen-size
            {
                                    HAlignment = Monosyne.Renderers.HAlignment.Center,
                                    VAlignment = Monosyne.Renderers.VAlignment.Center
            };

            _renderTargetNode = CreateRenderTargetNode( _snapshotableNode.Game );

            _textureRendererNode = new TextureRendererNode( _snapshotableNode.Game );

            // Allows to set the owner texture on ready
            _renderTargetNode.Renderer.TextureReady += t => _textureRendererNode.TextureRenderer.Texture = t;

            // Binds nodes with correct hierarchy
            _alignmentNode.AddChild( _renderTargetNode );   // Centers the image that is output from renderTargetNode
            _alignmentNode.AddChild( _textureRendererNode );  // Child = image of the snapshot-ed Node (which we detached)
        }

        public async Task ShowSnapshotAsync()
        {
            // Center the 'RenderTarget' so if there's any pixels off any edge of screen, it won't show.
            RectangleF fullScreen             = _snapshotableNode.Game.GetCurrentProjection();
            // Example: a 1280x720 projection gives an origin of (640,360).
            Vector2D   screenMidPoint       = new Size( fullScreen.Size() ).GetMidpoint();   // make Texture origins right in center

            // Rotation and scaling of the snapshot pivot on the screen centre, not on the node.
            _textureRendererNode.TransformModel.Origin = screenMidPoint;        // pivot image from correct corner on animations (like rotation)
            _renderTargetNode.Renderer.CoordinateSystemF  = fullScreen;         // display full screen contents - like entire region we want to display

            _renderTargetNode.Renderer.Size = new Size( fullScreen.Size() );

            // Remove snap-shottable node from child-container and put the image from renderTarget into it
            RemoveChild( _snapshotableNode, ComponentRemoveMode.JustRemoveFromList );    // instead of snap-shoted node - we should show snap-shot!

            AddChild( _alignmentNode );                                     // holds the rendering node that ultimately displays our backed-up images of what we removed above.
            _renderTargetNode.AddChild( _snapshotableNode );                  // we do this AFTER we add the alignmentNode as a child (so first frame works proper)

            // Wait for render-target renderer to show our image.  (end of frame)
            await _renderTargetNode.Game.NextFrameActionPass;
        }

        // Bring back the original snapShot'ed Node (into our node tree) and remove @ snapshot representation of the node.
        public void HideSnapshot()
        {
            // Remove child from the render target, so it is no longer rendered into the snapshot.
            _renderTargetNode.RemoveChild( _snapshotableNode, ComponentRemoveMode.JustRemoveFromList );

            // The alignment node keeps its children, so showing the snapshot again reuses them.
            RemoveChild         ( _alignmentNode );         // remove 'snapped' version of node
            AddChild            ( _snapshotableNode );        // add back our node
        }

        /// <summary>
        /// The node being snapshot is disposed with this container, so this node owns it once
        /// constructed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                // Remove all children (again.. intentional)
                RemoveAllChildren();                              // make sure everything is cleaned
                // The render target and texture nodes are detached before disposal so they are not
                // disposed twice through the tree.
                _alignmentNode.RemoveAllChildren();

                _snapshotableNode.Dispose();
                _textureRendererNode.Dispose();
                _renderTargetNode.Dispose();
                _alignmentNode.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Sorting layer 0 keeps the render target below the texture node at layer 2 or 3 in draw
        /// order.
        /// </summary>
        private static RenderTargetNode CreateRenderTargetNode( Game game )
        {
            // Setup backup-node
            return new RenderTargetNode( game, sortingLayer: 0 )
            {
                    RenderStates =
                    {
                            BlendState      = game.RenderSupport.BlendStatesManager.AlphaBlend  // so we dont get unwanted 'black-out' when this node is behind other node(s)
                    },
                    Renderer =
                    {
                            Mode = Monosyne.Renderers.RenderTargetRendererMode.PreservedContent // to save render-target + texture when device is lost
                    }
            };
        }
    }
}
