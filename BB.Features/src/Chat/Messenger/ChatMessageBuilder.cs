/*
 * Cleans chat text and resolves bracketed smiley codes in one pass, giving a plain text and, on
 * request, a parallel text where kept smileys become glyph symbols. Whitespace runs collapse to
 * one space and the ends are trimmed. A recognised [code] gets spaces around it; codes that are
 * unusable (when removal is asked for) or over the per-message limit are cut out with their
 * leading space. Unrecognised bracket text stays as typed.
 */
using System.Text;
using BB.Features.Chat.Converters;
using BB.Features.Chat.Emoticons;
using BB.Features.CustomGlyph;

namespace BB.Features.Chat.Messenger
{
    internal class ChatMessageBuilder
    {
        private readonly IEmoticonsFacade _emoticonsFacade;
        private readonly ChatConfig _config;
        private readonly IGlyphMapSymbolsMapper _glyphMapSymbolsMapper;

        public ChatMessageBuilder(
            IEmoticonsFacade emoticonsFacade,
            ChatConfig config,
            IGlyphMapSymbolsMapper glyphMapSymbolsMapper
        )
        {
            _emoticonsFacade = emoticonsFacade;
            _config = config;
            _glyphMapSymbolsMapper = glyphMapSymbolsMapper;
        }

        /// <summary>
        /// A null message yields two empty strings; otherwise the encoded text is built only when
        /// prepareMessageWithEncodedSmilies is set.
        /// </summary>
        public Message PurifyMessage(
            string message,
            bool prepareMessageWithEncodedSmilies,
            bool removeUnsupportedSmilies
        )
        {
            if (message == null)
            {
                return new Message(string.Empty, string.Empty);
            }

            StringBuilder sb = new StringBuilder(message.Length);
            StringBuilder textWithEncodedSmilies = null;

            if (prepareMessageWithEncodedSmilies)
            {
                textWithEncodedSmilies = new StringBuilder(message.Length);
            }

            // Starts true so leading whitespace is dropped; a pending space is written only before
            // the next visible character and only into non-empty output, which also trims trailing
            // whitespace.
            bool isWhitespace = true;
            int emoticonBeginIndex = -1;
            int emoticonCount = 0;

            // How many characters the encoded text is shorter than sb; subtracting it maps an sb
            // index past the replaced tags to the matching encoded index.
            int encodedDiff = 0;

            for (int index = 0; index < message.Length; index++)
            {
                char ch = message[index];

                if (char.IsWhiteSpace(ch))
                {
                    if (!isWhitespace)
                    {
                        isWhitespace = true;
                    }

                    continue;
                }

                if (isWhitespace && sb.Length > 0)
                {
                    sb.Append(' ');

                    if (prepareMessageWithEncodedSmilies)
                    {
                        textWithEncodedSmilies.Append(' ');
                    }
                }

                isWhitespace = false;
                sb.Append(ch);

                if (prepareMessageWithEncodedSmilies)
                {
                    textWithEncodedSmilies.Append(ch);
                }

                if (ch == '[')
                {
                    // A later '[' replaces an earlier one, so ']' closes the nearest preceding
                    // '['.
                    emoticonBeginIndex = sb.Length - 1;
                }
                else if (ch == ']' && emoticonBeginIndex >= 0)
                {
                    // Text strictly inside the brackets: with '[' at 4 and sb length 8, start is 5
                    // and length is 8-4-2 = 2.
                    var smileyString = sb.ToString(emoticonBeginIndex + 1, sb.Length - emoticonBeginIndex - 2);

                    if (_emoticonsFacade.TryGetSmiley(smileyString, out var smiley))
                    {
                        var hasSpaceBeforeSmiley = emoticonBeginIndex > 0 && sb[emoticonBeginIndex - 1] == ' ';
                        // Example: "hi[smile]" gets a space inserted at index 2, giving "hi
                        // [smile]"; a tag at the very start gets none.
                        var needSpaceBeforeSmiley = emoticonBeginIndex > 0 && !hasSpaceBeforeSmiley;

                        if (needSpaceBeforeSmiley)
                        {
                            sb.Insert(emoticonBeginIndex, ' ');

                            if (prepareMessageWithEncodedSmilies)
                            {
                                textWithEncodedSmilies.Insert(emoticonBeginIndex - encodedDiff, ' ');
                            }
                        }

                        var smileyAvailable = !removeUnsupportedSmilies || _emoticonsFacade.CanUseSmiley(smiley) == EmoticonState.Available;
                        // Counts only kept smileys: with a limit of 2 the third recognised one is
                        // removed, and a limit of 0 removes all.
                        var limitReached = emoticonCount == _config.EmoticonLimit;

                        if (!smileyAvailable | limitReached)
                        {
                            // Starts at the space before the tag (the existing one at begin-1 or
                            // the one just inserted at begin), or at '[' when the tag opens the
                            // message, and runs to the end of sb.
                            var tagIndex = hasSpaceBeforeSmiley ? emoticonBeginIndex - 1 : emoticonBeginIndex;
                            var tagCount = sb.Length - tagIndex;

                            sb.Remove(tagIndex, tagCount);

                            if (prepareMessageWithEncodedSmilies)
                            {
                                textWithEncodedSmilies.Remove(tagIndex - encodedDiff, tagCount);
                            }
                        }
                        else
                        {
                            emoticonCount++;

                            if (prepareMessageWithEncodedSmilies && _emoticonsFacade.ResourcesAvailable(smiley))
                            {
                                // After an insertion '[' sits one place later; the tag is swapped
                                // for one symbol, so "[smile]" of 7 characters adds 6 to
                                // encodedDiff.
                                var tagIndex = needSpaceBeforeSmiley ? emoticonBeginIndex + 1 : emoticonBeginIndex;
                                var tagCount = sb.Length - tagIndex;

                                textWithEncodedSmilies.Remove(tagIndex - encodedDiff, tagCount);
                                encodedDiff += tagCount - 1;
                                var symbol = _glyphMapSymbolsMapper.GetSymbol(SmileyModelConverter.ToGlyphModel(smiley));
                                textWithEncodedSmilies.Append(symbol);
                            }
                        }

                        // Makes the next visible character get a space, so "[smile]there" becomes
                        // "[smile] there"; after a removal it restores the dropped separator.
                        isWhitespace = true;
                    }

                    // Reset on every ']', matched or not, so unknown bracket text is kept as
                    // typed.
                    emoticonBeginIndex = -1;
                }
            }

            var purifiedTextWithEncodedSmilies =
                (prepareMessageWithEncodedSmilies && textWithEncodedSmilies != null)
                    ? textWithEncodedSmilies.ToString()
                    : string.Empty;

            return new Message(sb.ToString(), purifiedTextWithEncodedSmilies);
        }
    }

    /// <summary>
    /// PurifyMessage's result pair; TextWithEncodedSmilies is empty unless encoding was requested.
    /// </summary>
    internal class Message
    {
        public readonly string Text;
        public readonly string TextWithEncodedSmilies;

        public Message(string text, string textWithEncodedSmilies)
        {
            Text = text;
            TextWithEncodedSmilies = textWithEncodedSmilies;
        }
    }
}
