/*
 * Keyed store of observable items in which values are added, removed or read by string key, and
 * listeners subscribe to a key with a plain Action. ObservableRepositoryKeys holds the key
 * strings.
 */
using BB.Utils;
using System;

namespace BB.Bingo.Room.Common.ObservableRepository
{
    public interface IBingoDataObservableRepository
    {
        /// <summary>
        /// Only IObservableItem values can be added, but TryGetValue accepts any TValue.
        /// </summary>
        void Add<TValue>(string key, TValue value) where TValue : IObservableItem;
        bool Remove(string key);
        bool TryGetValue<TValue>(string key, out TValue value);

        void Subscribe(string key, Action action);
        void Unsubscribe(string key, Action action);
    }

    internal static class ObservableRepositoryKeys
    {
        public const string WaitToConfirmRoundResult = "wait_confirm_round_result";
        public const string DynamicPatternData = "dynamic_pattern_data";
        public const string BingoCancelledEventSource = "bingo_cancelled";
        public const string HighlightBingoPatternEnabled = "highlight_pattern";
    }
}
