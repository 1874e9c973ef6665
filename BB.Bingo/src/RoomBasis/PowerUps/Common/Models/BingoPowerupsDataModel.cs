/*
 * Holds the round's power-up list as a comma-separated string and parses it into ints on every
 * read of PowerUpsInts.
 */
using System.Linq;
using Newtonsoft.Json;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    public class BingoPowerupsDataModel
    {
        public string powerups;
        
        /// <summary>
        /// Example: "3,7,12" gives [3,7,12], and null or "" gives an empty array; an empty item
        /// such as in "1,,2" makes int.Parse throw.
        /// </summary>
        [JsonIgnore]
        public int[] PowerUpsInts =>
            string.IsNullOrEmpty(powerups)
                ? new int[0]
                : powerups.Split(',').Select(int.Parse).ToArray();
    }
}
