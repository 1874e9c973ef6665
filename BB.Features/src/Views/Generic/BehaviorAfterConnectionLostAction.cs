/*
 * Lists the results a lost-connection popup can return; None is the enum's zero, default value.
 */
using Monosyne;
using Monosyne.Scene.V3.Behaviours;


namespace BB.Features.Views.Generic
{
    public enum BehaviorAfterConnectionLostAction
    {
        None,
        Reconnect,
        Support,
        ReEnter,
        BackToMenu,
        FindAnotherRoom,
        OpenLobby,
        JoinToCity
    }
}
