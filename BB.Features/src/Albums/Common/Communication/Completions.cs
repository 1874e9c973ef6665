/*
 * Completion states for the album and each set; rooms are untyped objects.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class Completions
    {
        public CompletionState album;
        public SetState[] sets;
        public object[] rooms;
    }
}
