/*
 * Declares TimeStamp as a subclass of TimeReal that adds nothing, so it reads, prints, validates
 * and writes exactly as its base does.
 */
namespace TachoData.Aliases
{
    class TimeStamp : global::TachoData.Vu.TimeReal
    {
    }
}
