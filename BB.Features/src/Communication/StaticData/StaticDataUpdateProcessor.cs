/*
 * Applies per-city minimum-bet values from a check-updates response to the machine records held by
 * the static-data repository. Process walks every city_data entry. For each one,
 * UpdateSlotMachineMinBet looks up the entry's city_id in the Machine map and overwrites minBet
 * and minBetTotal on the match.
 */
using BB.Features.Communication.User.Model;

namespace BB.Features.Communication.StaticData
{
    public class StaticDataUpdateProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly IStaticDataRepository _staticDataRepository;

        public StaticDataUpdateProcessor(IStaticDataRepository staticDataRepository)
        {
            _staticDataRepository = staticDataRepository;
        }

        public void Process(CheckUpdatesResponse response)
        {
            // city_data must not be null; the Length check only skips empty arrays.
            if(response.city_data.Length > 0)
            {
                foreach(var cityData in response.city_data)
                {
                    UpdateSlotMachineMinBet(cityData);
                }
            }
        }

        private void UpdateSlotMachineMinBet(Authentication.Dto.CityDataDto cityData)
        {
            // A min_bet of zero or less, or a city_id with no machine, leaves the record
            // unchanged. For example, min_bet 100 and min_bet_total 2500 for city 7 set those two
            // values on machine 7.
            if(cityData.min_bet > 0 && _staticDataRepository.Machine.TryGetValue(cityData.city_id, out StaticData.Dto.MachineDto machine))
            {
                machine.minBet = cityData.min_bet;
                machine.minBetTotal = cityData.min_bet_total;
            }
        }
    }
}
