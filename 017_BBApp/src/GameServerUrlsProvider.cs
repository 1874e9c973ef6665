namespace BB.App
{
    public class GameServerUrlsProvider
    {
        public string ProdConfigUrl => "https://cdn.gameconfig.example/mobile_assets/Prod.yml";

        public string EventStreamingServiceUrl => "https://api.gameevents.example/client-event-stream/non-authenticated/events";
    }
}
