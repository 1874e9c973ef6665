/*
 * Declares a single call that plays the merge sound.
 */
namespace BB.Bingo.RoomModules.Merge.Common
{
    internal interface IMergeSoundPlayer
    {
        void PlayMergeSound();
    }
}
