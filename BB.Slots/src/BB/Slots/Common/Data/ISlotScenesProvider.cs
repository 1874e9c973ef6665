/*
 * Settable registry of a slot's scene parts: city container, layout, background, machine, symbols,
 * sound views, color data and click-anywhere node. Components publish what they build here, as the
 * symbol wrapper does with SymbolsScene.
 */
using BB.Slots.Common.Ui;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom.V1;
using BB.Slots.Common.Views.Layout;
using BB.Slots.Common.Views.Sounds;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Data
{
    public interface ISlotScenesProvider
    {
        ContainerNode CityContainer { get; set; }
        ISlotLayoutView Layout { get; set; }
        IBackgroundView BackgroundScene { get; set; }
        IMachineView MachineScene { get; set; }
        ISymbolsView SymbolsScene { get; set; }
        ISlotSoundsView SoundsScene { get; set; }
        ISharedSoundsView SharedSoundsScene { get; set; }
        IColorDataView ColorData { get; set; }
        ClickAnywhereNode ClickAnywhereNode { get; set; }
    }
}
