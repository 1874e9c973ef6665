/*
 * Declares OdometerValue as a subclass of OdometerShort that adds nothing, so it reads, prints and
 * copies exactly as its base does.
 */
namespace TachoData.Aliases
{
    class OdometerValue : global::TachoData.Vu.OdometerShort
    {
    }
}
