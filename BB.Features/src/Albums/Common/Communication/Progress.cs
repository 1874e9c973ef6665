/*
 * Album progress as a double, plus a progress entry for each set.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class Progress
    {
        public double album;
        public Set[] sets;
    }
}
