namespace BB.Bingo.Common.Sounds
{
    /// <summary>
    /// The call form PlaySound(id, loop:, force:) that round summary states and mini-game views use.
    /// </summary>
    public static class BingoSoundPlayerExtensions
    {
        public static void PlaySound(this IBingoSoundPlayer player, string id, bool loop, bool force = false)
            => player.PlaySound(id, isLooping: loop, isPlayPriority: force);

        /// <summary>
        /// PlaySound with the loop flag named isLoop (the hammer mini-game's form).
        /// </summary>
        public static void PlaySound(this IBingoSoundPlayer player, string id, bool isLoop)
            => player.PlaySound(id, isLooping: isLoop);
    }
}
