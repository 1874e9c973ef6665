/*
 * Completion state of a single set, keyed by its set id.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class SetState
    {
        public int set_id;
        public CompletionState state;
    }
}
