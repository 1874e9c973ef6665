/*
 * Scale and aspect ratio tables that AdminTeamIsFullTooltip passes together to Scaler when it
 * resizes itself.
 */
namespace BB.Features.Teams.Common
{
    public static class TeamUtils
    {
        public static readonly float[] Scales =
        {
            0.7f,
            1f,
        };

        public static readonly float[] AspectRatios =
        {
            1.3333334f,
            1.7786666f,
        };
    }
}
