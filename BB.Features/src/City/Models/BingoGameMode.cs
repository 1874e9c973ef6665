namespace BB.Features.City.Models
{
    public enum BingoGameMode
    {
        Regular,
        FtueBcs,
        Ftue,
        Normal,
        // The legacy HUD (BB.App Hud/): a room with others is Regular; its scripted tutorial round is played alone.
        Multiplayer = Regular,
        Single = 4,
        // The Facelift HUD's name of the scripted tutorial round (the legacy HUD starts it as Single).
        ScriptedRound = Single
    }
}
