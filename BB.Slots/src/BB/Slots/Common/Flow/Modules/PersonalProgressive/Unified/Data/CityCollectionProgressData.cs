/*
 * Holds two integer reward amounts for city collection progress and can copy them into a new
 * instance.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data
{
    public class CityCollectionProgressData
    {
        public int CompletionReward;
        public int ResetCompletionReward;

        /// <summary>
        /// Both fields are ints, so the copy shares no state with the source object.
        /// </summary>
        public CityCollectionProgressData Clone() => new CityCollectionProgressData
                                                     {
                                                         CompletionReward = CompletionReward,
                                                         ResetCompletionReward = ResetCompletionReward,
                                                     };
    }
}
