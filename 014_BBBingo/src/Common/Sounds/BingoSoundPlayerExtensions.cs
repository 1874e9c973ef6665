namespace BB.Bingo.Common.Sounds
{
    /// <summary>
    /// Call forms of IBingoSoundPlayer that the room's features use.
    /// </summary>
    public static class BingoSoundPlayerExtensions
    {
        /// <summary>
        /// PlaySound with the loop flag named isLoop (the hammer mini-game's form).
        /// </summary>
        public static void PlaySound(this IBingoSoundPlayer player, string id, bool isLoop)
        {
            player.PlaySound(id, isLooping: isLoop);
        }
    }
}
