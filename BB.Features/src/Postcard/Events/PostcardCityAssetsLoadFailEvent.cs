using BB.Controllers;

namespace BB.Features.Postcard.Events
{
    /// <summary>
    /// Carries no data, so one shared instance serves every publish.
    /// </summary>
    public class PostcardCityAssetsLoadFailEvent : IEvent
    {
        private PostcardCityAssetsLoadFailEvent()
        {
        }

        /// <summary>
        /// The private constructor makes this the only instance.
        /// </summary>
        public static readonly PostcardCityAssetsLoadFailEvent Instance = new PostcardCityAssetsLoadFailEvent();
    }
}
