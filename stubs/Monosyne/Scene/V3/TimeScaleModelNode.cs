// Stand-in for the Monosyne game engine: a scene node whose model holds the time scale its children play at. Nothing is played.
using Monosyne.Models;

namespace Monosyne.Scene.V3
{
    public class TimeScaleModel : AbstractModel
    {
        public float TimeScale { get; set; } = 1f;
    }


    public class TimeScaleModelNode : ContainerNode
    {
        public TimeScaleModelNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public TimeScaleModel TimeScaleModel { get; } = new TimeScaleModel();
    }
}
