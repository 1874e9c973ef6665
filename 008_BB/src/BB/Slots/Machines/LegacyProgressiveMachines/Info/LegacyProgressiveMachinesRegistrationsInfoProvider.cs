using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.CityProgress.Info;
using BB.Slots.Common.Flow.Modules.DoubleOrDragon.Info;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Info;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Info;
using BB.Slots.Common.Flow.Modules.GiftedSpin.V2.Info;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Info;
using BB.Slots.Common.Flow.Modules.Nudge.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Info;
using BB.Slots.Common.Flow.Modules.PickGame.Info;
using BB.Slots.Common.Flow.Modules.PickOption.Info;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Info;
using BB.Slots.Common.Flow.Modules.SlotControl.Info;
using BB.Slots.Common.Flow.Modules.SuperStack.Info;
using BB.Slots.Common.Flow.Modules.SwappingReels.Info;
using BB.Slots.Common.Flow.Modules.WheelGame.Info;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Info;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Info;
using BB.Slots.Common.Flow.Modules.Wiggle.Info;
using BB.Slots.Common.Flow.Modules.SpinPause.Info;
using BB.Slots.Common.Flow.Modules.BaseTurbo.Info;
using BB.Slots.Common.Info;
using BB.Slots.Common.Flow.Modules.SlotHud.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilPositionsLetters.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Flow.Modules.YggdrasilBugCollectionMeter.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilPouchesCollection.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilSpinTween.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilBugCollectionMysteryWild.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilBugCollectionMysteryLoop.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilBugCollectionMysteryLoopExecution.Info;
using BB.Slots.Common.Flow.Modules.SlotMessage.Info;
using BB.Slots.Common.Flow.Modules.MegaWheel.Info;
using BB.Slots.Common.Flow.Modules.MegaJackpot.Info;
using BB.Slots.Common.Flow.Modules.MegaJackpotAutomat.Info;
using BB.Slots.Common.Flow.Modules.SlotSettings.Info;
using BB.Slots.Common.Flow.Modules.MegaWheelNewDesign.Info;
using BB.Slots.Common.Flow.Modules.BigJackpotSymbol.Info;
using BB.Slots.Common.Flow.Modules.BonusBarSegment.Info;
using BB.Slots.Common.Flow.Modules.MegaWheelResult.Info;
using BB.Slots.Common.Flow.Modules.MegaWheelBonusSymbol.Info;
using BB.Slots.Common.Flow.Modules.SpinRerollSymbol.Info;
using BB.Slots.Common.Flow.Modules.ProgressiveWildToOneSymbol.Info;
using BB.Slots.Common.Flow.Modules.WildReelsMultiSymbol.Info;
using BB.Slots.Common.Flow.Modules.MysteryMoneySymbol.Info;
using BB.Slots.Common.Flow.Modules.InfoPopup.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilCloud.Info;
using BB.Slots.Common.Flow.Modules.LockedSymbols.Info;
using BB.Slots.Common.Flow.Modules.RemoteData.Info;
using BB.Slots.Common.Flow.Modules.RuneCollectionMeter.Info;
using BB.Slots.Common.Flow.Modules.SpinResults.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilElementalJourney.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilElementalJourneyMysteryWild.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilElementalJourneyPermanentSymbol.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilElementalJourneyTotalWinMeter.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilWildDesign.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilSplashPrizes.Info;
using BB.Slots.Common.Flow.Modules.YggdrasilWildTiles.Info;
using BB.Slots.Common.Info.Framework;
using BB.Slots.Machines.LegacyProgressiveMachines.Flow.Modules.Config;

namespace BB.Slots.Machines.LegacyProgressiveMachines.Info;

/// <summary>
/// Registrations for legacy progressive machines: the default setup with the unified and overlay
/// progressive modules replaced by personal progressive V1 and V2.
/// </summary>
internal class LegacyProgressiveMachinesRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
{
    public LegacyProgressiveMachinesRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator, ISlotComponentRegistrarComposer[] composers) :
        base(statesConfigurator, composers)
    {
    }

    protected override void ConfigureModules(SlotModulesRegistrar registrar)
    {
        // Base registrations go first so the modules below can be unregistered and added on top of
        // them.
        base.ConfigureModules(registrar);

        // These unregistrations must match the legacy node config, which uses only the V1 and V2
        // personal progressive nodes.
        registrar.UnregisterModule<UnifiedProgressiveRegistrator>();
        registrar.UnregisterModule<ProgressiveOverlayRegistrator>();
        registrar.RegisterModule<PersonalProgressiveV1Registrator>();
        registrar.RegisterModule<PersonalProgressiveV2Registrator>();
    }
    
    protected override void ConfigureServices(SlotServiceRegistrar registrar)
    {
        base.ConfigureServices(registrar);

        // Swaps the default node order for the legacy one, which references the V1 and V2 nodes
        // registered above.
        registrar.ReplaceService<INodesPriorityConfig, DefaultNodesPriorityConfig, LegacyProgressiveNodesPriorityConfig>();
    }
}
