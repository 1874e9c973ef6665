using BB.Assets;

namespace BB.Features.DiceMetaChallange.Infrastructure
{
    /// <summary>
    /// Sound set from a scene that is looked up by its tag.
    /// </summary>
    internal interface ISoundsContainer
    {
        /// <summary>
        /// Название тэга контейнера<br/>
        /// По нему клиент (Диспетчер Адекватных Звуков из Dice meta challenge) понимает, какие звуки можно запускать по разным событиям
        /// </summary>
        string Tag { get; }
        
        IContentView SoundsScene { get; }

        /// <summary>
        /// Запуск звука
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isLooping"></param>
        /// <param name="isPlayPriority">Если приоритетный, то прерывает все остальные проигрываемые звуки</param>
        /// <param name="isMultiplePlay">При false прерывает звук с таким же id, если он еще играет</param>
        /// <returns></returns>
        bool PlaySound(string id, bool isLooping, bool isPlayPriority, bool isMultiplePlay);
        /// <summary>
        /// Pause and resume act on the sounds currently playing.
        /// </summary>
        void StopSound(string id);
        void PausePlayed();
        void ResumePlayed();
    }
}
