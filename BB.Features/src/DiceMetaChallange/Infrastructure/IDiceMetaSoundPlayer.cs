/*
 * Plays and stops sounds by string id and takes an ISoundsContainer through a setter. It is
 * disposable. All three PlaySound flags default to false, so PlaySound(id) sets none of them.
 */
using System;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal interface IDiceMetaSoundPlayer : IDisposable
    {
        void PlaySound(string id, bool isLooping = false, bool isPlayPriority = false, bool isMultiplePlay = false);
        void StopSound(string id);
        void SetSoundsContainer(ISoundsContainer container);
    }
}
