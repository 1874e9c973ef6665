// Stand-in for the Monosyne game engine: the static effect factory of the effects namespace. It makes effects that only carry their interface mask; nothing is compiled or drawn.
namespace Monosyne.Graphics.Effects
{
    public static class EffectFactory
    {
        public static Effect CreateEffect(long interfaceMask) => new Monosyne.Graphics.EffectFactory().CreateEffect((int)interfaceMask);
    }
}
