/*
 * Step priorities for the room start flow builder, numbered by declaration order from
 * SendCityOpenedInstrumentationEvent at 0 to CheckQuestsComplete at 13, so reordering changes
 * them.
 */
namespace BB.Bingo.Room.Common.FlowBuilders
{
    public enum RoomShowFlowStepPriority
    {
        SendCityOpenedInstrumentationEvent,
        ShowWomenSoccerMinigame,
        ShowStoryTrailMiniGame,
        TriggerJoinRoomFeaturedSystem,
        CityPreloader,
        ShowWheelOfOffers,
        ShowBlastMinigame,
        ShowBlackout,
        ShowGemsCardsMinigame,
        ClaimFreeRoundRewards,
        StartRoomBackMusic,
        StartRoomPromoService,
        BuyCardScreenFeatures,
        CheckQuestsComplete
    }
}
