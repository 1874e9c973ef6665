// Stand-in for the Monosyne game engine: a node that renders a particle system; no particles are drawn.
namespace Monosyne.Scene.V3
{
    public class ParticleRendererNode : ContainerNode
    {
        public ParticleRendererNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        /// <summary>Starts the particle system again from its first frame.</summary>
        public void Reset()
        {
        }
    }
}
