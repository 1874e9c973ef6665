using BB.Utils;

namespace BB.Features.Communication.City
{
    public class CityConnectionSettings
    {
        public string JoinUserId;
        public string JoinSource;
        public string SourceUuid;
        public int CityId;

        /// <summary>
        /// Join user and source UUID are optional and default to null.
        /// </summary>
        /// <summary>
        /// The legacy HUD's form (BB.App Hud/HudController): the rooms it opens itself (its scripted round, a city it
        /// loads) name no join source.
        /// </summary>
        public CityConnectionSettings(int cityId) : this(cityId, null)
        {
        }

        public CityConnectionSettings(int cityId, string joinSource, string joinUserId = null, string sourceUuid = null)
        {
            CityId = cityId;
            JoinSource = joinSource;
            JoinUserId = joinUserId;
            SourceUuid = sourceUuid;
        }

        /// <summary>
        /// Copies all four fields into a new instance, so the copy's fields can be reassigned
        /// without changing the source.
        /// </summary>
        public CityConnectionSettings Clone() => new CityConnectionSettings(CityId, JoinSource, JoinUserId, SourceUuid);

        public override string ToString() =>
            new ClassDescriptionBuilder()
                .WithKeyValue("CityId", CityId)
                .WithKeyValue("JoinSource", JoinSource)
                .WithKeyValue("JoinUserId", JoinUserId)
                .WithKeyValue("SourceUuid", SourceUuid)
                .Build();
    }
}
