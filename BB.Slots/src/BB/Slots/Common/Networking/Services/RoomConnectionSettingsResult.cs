/*
 * Gives the outcome of applying room connection settings, in one of three states. Completed gives
 * a successful result, and Reconnect gives a request to reconnect that carries ReconnectData. The
 * shared Canceled instance has both flags false. A reconnect result also has IsSuccessful false,
 * so an unsuccessful result counts as canceled only when NeedReconnect is false too.
 */
using BB.Utils;

namespace BB.Slots.Common.Networking.Services
{
    public class RoomConnectionSettingsResult
    {
        //******************************************************  Static Fields   ******************************************************//


        public static readonly RoomConnectionSettingsResult Canceled = new RoomConnectionSettingsResult();
    
        
        //******************************************************  Instance Fields   ******************************************************//


        public readonly bool IsSuccessful;
        public readonly bool NeedReconnect;
        public readonly ReconnectData ReconnectData;


        //******************************************************  Constructor   ******************************************************//


        private RoomConnectionSettingsResult(bool isSuccessful = false, bool needReconnect = false)
        {
            this.IsSuccessful = isSuccessful;
            this.NeedReconnect = needReconnect;
        }
    
        /// <summary>
        /// Canceled uses this constructor. An empty argument list picks it over the all-optional
        /// overload, because C# prefers a candidate that needs no default arguments filled in.
        /// </summary>
        private RoomConnectionSettingsResult()
        {
            NeedReconnect = false;
            IsSuccessful = false;
        }
    
        private RoomConnectionSettingsResult(ReconnectData reconnectData)
        {
            NeedReconnect = true;
            IsSuccessful = false;
            ReconnectData = reconnectData;
        }

        public static RoomConnectionSettingsResult Completed()
        {
            return new RoomConnectionSettingsResult(isSuccessful: true);
        }

        public static RoomConnectionSettingsResult Reconnect(ReconnectData reconnectData)
        {
            return new RoomConnectionSettingsResult(reconnectData);
        }


        //******************************************************  Public Methods   ******************************************************//


        public override string ToString()
        {
            // ReconnectData is left out, so the text shows only the two flags.
            return new ClassDescriptionBuilder()
                .WithKeyValue(nameof(IsSuccessful), IsSuccessful)
                .WithKeyValue(nameof(NeedReconnect), NeedReconnect)
                .Build();
        }
    }
}
