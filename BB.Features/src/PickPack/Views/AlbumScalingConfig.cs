/*
 * Plain data holder for album offset coefficients and an array of scale coefficients.
 */
namespace BB.Features.PickPack.Views
{
    public class AlbumScalingConfig
    {
        public float XOffsetCoefficient;
        public float YOffsetCoefficient;
        public float[] ScaleCoeffs;
    }
}
