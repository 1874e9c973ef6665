/*
 * Fly item that shows the credits icon. The base FlyItemView constructor resolves "anim_states"
 * first, then this one switches "icon_states" to "credits".
 */
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView
{
    internal class CreditsFlyItemView : FlyItemView, ICreditsFlyItemView
    {
        public CreditsFlyItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) => 
            rootNode.FindByIdAndVerify<Monosyne.Scene.Components.IControlComponentHolder>("icon_states").ToState("credits");
    }
}
