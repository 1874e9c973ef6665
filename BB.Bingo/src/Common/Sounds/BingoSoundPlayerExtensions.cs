namespace BB.Bingo.Common.Sounds
{
    /// <summary>
    /// The call form PlaySound(id, loop:, force:) that round summary states and mini-game views use.
    /// </summary>
    public static class BingoSoundPlayerExtensions
    {
        public static void PlaySound(this IBingoSoundPlayer player, string id, bool loop, bool force = false)
            => player.PlaySound(id, isLooping: loop, isPlayPriority: force);
    }

    /// <summary>
    /// The hammer's call forms: PlaySound(id, isLoop:) and PlaySound(id, allowDuplicates:) (a sound
    /// that may play over itself). A class of its own, as its signature is the one above.
    /// </summary>
    public static class BingoSoundPlayerHammerExtensions
    {
        public static void PlaySound(this IBingoSoundPlayer player, string id, bool isLoop = false, bool allowDuplicates = false)
            => player.PlaySound(id, isLooping: isLoop, isMultiplePlay: allowDuplicates);
    }

    /// <summary>
    /// The thanksgiving wheel's call form PlaySound(id, allowsMultiply:, restart:, quite:); the player
    /// has no restart or quiet mode, so only allowsMultiply (a sound that may play over itself) acts.
    /// </summary>
    public static class BingoSoundPlayerThanksgivingExtensions
    {
        public static void PlaySound(this IBingoSoundPlayer player, string id, bool allowsMultiply, bool restart, bool quite)
            => player.PlaySound(id, isMultiplePlay: allowsMultiply);
    }
}
