/*
 * Tells file kinds apart; Unknown is 0, so it is the default value.
 */
namespace lornerex.NorvaBex.Digitach
{
    public enum dtTachoFileType
    {
        Unknown,
        Card,
        Vehicle
    }
}
