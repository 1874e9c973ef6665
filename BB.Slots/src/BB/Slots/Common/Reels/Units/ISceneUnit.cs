/*
 * Apparatus unit contract for scene-level reel visuals: dimming and undimming the reels, switching
 * an animation layer on with a time scale or off, and fetching the ContainerNode of one reel.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.Units
{
    public interface ISceneUnit : IApparatusUnit
    {
        void DimReels();
        void UnDimReels();
        void TurnOnAnimLayer(float timeScale);
        void TurnOffAnimLayer();
        ContainerNode GetReelContainer(int reel);
    }
}
