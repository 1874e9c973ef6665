/*
 * Holds chat messages as rows of a one-column table, newest first, capped at the configured
 * threshold. AddMessage may be called from any thread: the list is guarded by a lock, and row
 * notifications are marshalled through the thread environment. SetParameters stores the font size
 * and emoticon flag that every view model is built with, and rebuilds the existing ones.
 */
using System.Collections.Generic;
using BB.Features.Chat.Messenger;
using BB.Features.CustomGlyph;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Threading;

namespace BB.Features.Chat.Messages
{
    public class MessagesDataModel : AbstractTableModel
    {
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Used both as the list's starting capacity and as the message cap. A negative value makes
        /// the List constructor throw.
        /// </summary>
        private readonly int _treshold;
        private readonly ChatConfig _config;
        private readonly CustomTtfGlyphMap _glyphMap;
        private readonly IGlyphMapSymbolsMapper _glyphMapSymbolsMapper;
        private readonly Size _canvasSize;
        private readonly IThreadEnvironment _threadEnvironment;
        private readonly List<MessageViewModel> _messages;
        /// <summary>
        /// Defaults to 0, with emoticons off, until SetParameters runs. Messages added earlier are
        /// built with those values.
        /// </summary>
        private int _fontSize;
        private bool _emoticonsEnabled;

        public MessagesDataModel(
            ChatConfig config,
            CustomTtfGlyphMap glyphMap,
            IGlyphMapSymbolsMapper glyphMapSymbolsMapper,
            Size canvasSize,
            IThreadEnvironment threadEnvironment)
        {
            _treshold = config.MessageChatThreshold;
            _config = config;
            _glyphMap = glyphMap;
            _glyphMapSymbolsMapper = glyphMapSymbolsMapper;
            _canvasSize = canvasSize;
            _threadEnvironment = threadEnvironment;
            _messages = new List<MessageViewModel>(_treshold);
        }

        public override int RowsCount => _messages.Count;

        public override int ColumnsCount => 1;

        public override object Data(Index index)
        {
            return GetData(index);
        }

        /// <summary>
        /// Rows are reversed relative to the list, so row 0 is the newest message. Example: with 3
        /// messages, row 0 maps to index 2. A row outside 0 to count-1 returns null.
        /// </summary>
        public MessageViewModel GetData(Index index)
        {
            lock (_syncRoot)
            {
                var count = _messages.Count;
                if (index.Row >= 0 && index.Row < count)
                {
                    return _messages[count - index.Row - 1];
                }
            }

            return null;
        }

        public void AddMessage(MessageModel message)
        {
            var model = new MessageViewModel(message, _glyphMap, _glyphMapSymbolsMapper, _canvasSize, _config.EmoticonLimit);
            // The view model is built outside the lock, using whatever parameters are current at
            // this moment.
            model.BuildViewModel(_emoticonsEnabled, _fontSize);

            var full = false;
            lock (_syncRoot)
            {
                // Example: with a threshold of 50 and 50 stored messages, the oldest at index 0 is
                // dropped before the new one is added, keeping the count at 50.
                if (_messages.Count == _treshold)
                {
                    _messages.RemoveAt(0);
                    full = true;
                }

                _messages.Add(model);
            }

            // Each addition is reported as one row inserted at the top, the slot where the newest
            // message appears; a dropped oldest message first as its bottom row removed.
            _threadEnvironment.MarshalAsync(() =>
            {
                if (full)
                {
                    OnRowsRemoved(_treshold - 1, 1);
                }

                InsertRow(0);
            });
        }

        public void SetParameters(int fontSize, bool emoticonsEnabled)
        {
            _fontSize = fontSize;
            _emoticonsEnabled = emoticonsEnabled;

            MessageViewModel[] viewModels;

            lock (_syncRoot)
            {
                // The list is copied under the lock and rebuilt outside it. Because the fields are
                // set first, a message added meanwhile is already built with the new values.
                viewModels = _messages.ToArray();
            }

            foreach (var viewModel in viewModels)
            {
                viewModel.BuildViewModel(_emoticonsEnabled, _fontSize);
            }
        }

        /// <summary>
        /// Messages are already in the list when InsertRow reports them, so the insertion is simply
        /// accepted.
        /// </summary>
        protected override bool DoInsertRows(int startRow, int count)
        {
            return true;
        }
    }
}
