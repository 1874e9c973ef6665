/*
 * Extends the apparatus factory so that the params it builds are locked-symbols params. A symbols
 * view is created once on initialize, and its Content is handed to each apparatus as the symbols
 * container. The view is disposed together with the component.
 */
using BB.MonosyneExt;
using BB.Slots.Common.Components.Framework;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Slots.Common.Views;

namespace BB.Slots.Machines.LockedSymbolsMachines.Components.Framework;

internal class LockedSymbolsApparatusFactoryComponent : ApparatusFactoryComponent
{
    private readonly ISlotViewsFactory _sceneFactory;
    private ISymbolsView               _symbolsScene;

    public LockedSymbolsApparatusFactoryComponent(ISlotViewsFactory sceneFactory, IInternalApparatusFactory internalApparatusFactory) :
        base(internalApparatusFactory)
    {
        _sceneFactory = sceneFactory;
    }

    protected override void OnInitialize()
    {
        // Must run before CreateParams, which reads _symbolsScene.Content.
        _symbolsScene = _sceneFactory.CreateAndInitialize<ISymbolsView>();
    }

    protected override ApparatusParams CreateParams(ApparatusModel model)
    {
        var baseParams = base.CreateParams(model);

        // Copies convention and model from the base params and adds the shared symbols container;
        // any other base param values are not carried over.
        return new LockedSymbolsApparatusParams
        {
            Convention       = baseParams.Convention,
            Model            = baseParams.Model,
            SymbolsContainer = _symbolsScene.Content,
        };
    }

    protected override void OnDispose()
    {
        // Disposes the view created in OnInitialize.
        _symbolsScene.DisposeIfNotNull();
    }
}
