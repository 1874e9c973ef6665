/*
 * Fast-forward button type, an on flag and a float speed scale.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class FastForwardDto
    {
        public FastForwardButtonType type;

        public bool isTurnedOn;

        public float speedScale;
    }
}
