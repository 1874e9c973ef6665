/*
 * Maps one status byte from the stream onto the Status enum, where 0 and 1 are recognised.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class AuthenticationStatus
{
    public Status Value;
    public void Read(Stream stream)
    {
        byte b;
        RecordStreamHelper.덷(stream, out b);

        // Suspect is set first, so any byte other than 0 or 1, such as 2 or 200, stays suspect.
        Value = Status.suspect;
        if (b == 0) Value = Status.authenticated;
        if (b == 1) Value = Status.notAuthenticated;
    }
    public override string ToString()
    {
        return Value.ToString();
    }
    public enum Status
    {
        authenticated = 0x00,
        notAuthenticated = 0x01,
        suspect = 0x02
    }
}
