/*
 * Scale and deviation settings for saga cards. Default is a single shared instance with public
 * mutable fields, so changing those fields affects every user of Default.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    internal class SagaConfig
    {
        public static readonly SagaConfig Default = new SagaConfig()
        {
            SideItemScale = 0.7f,
            CenterItemScale = 1f,
            MaxDeviation = 0.4f,
        };

        public float SideItemScale;
        public float CenterItemScale;
        public float MaxDeviation;
    }
}
