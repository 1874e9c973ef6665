/*
 * Undaub switch plus an int timeout whose name gives milliseconds.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class FakeDaubDto
    {
        public bool isUndaubActive;

        public int undaubTimeoutMs;
    }
}
