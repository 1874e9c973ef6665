// Stand-in for the Monosyne game engine: effects and effect nodes (glow, blur, mask, colour offset). They hold settings; nothing is drawn.
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace Monosyne.Graphics.Effects
{
    public abstract class Effect
    {
        /// <summary>The shader interfaces the effect implements, as a bit mask.</summary>
        public virtual int? ImplementedInterfacesMask => null;
    }


    public class ColorOffset : Effect
    {
        public const int InterfaceMask = 2;


        public ColorOffset(RenderSupport renderSupport)
        {
        }
    }


    public class Mask : Effect
    {
        public const int InterfaceMask = 4;


        public Mask(RenderSupport renderSupport)
        {
        }
    }


    public class Saturation : Effect
    {
        public Saturation(RenderSupport renderSupport)
        {
        }
    }


    public class EffectRegistrator
    {
        public static readonly EffectRegistrator DefaultEffectRegistrator = new EffectRegistrator();


        /// <summary>The shader interface bit of masking.</summary>
        public int MaskInterface => Mask.InterfaceMask;

        /// <summary>The shader interface bit of multi-masking.</summary>
        public int MultiMaskInterface => 8;
    }


    public class GlowNode : RenderStatesNode
    {
        public GlowNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public RenderTargetRenderer Renderer { get; } = new RenderTargetRenderer();
    }


    public class BlurNode : RenderStatesNode
    {
        public BlurNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public RenderTargetRenderer Renderer { get; } = new RenderTargetRenderer();
    }
}
