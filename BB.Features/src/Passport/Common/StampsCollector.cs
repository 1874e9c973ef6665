/*
 * Converts every stamp DTO from a request enumerator to a Stamp and appends it to the stamps
 * repository. Nothing clears or deduplicates, so entries accumulate across calls.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Passport.Converters;

namespace BB.Features.Passport.Common
{
	public class StampsCollector : IRequestCollector<StampDto>
	{
		private readonly IStampsRepository _stampsRepository;

		public StampsCollector(IStampsRepository stampsRepository)
		{
			_stampsRepository = stampsRepository;
		}

		public void Collect(IDataEnumerator<StampDto> enumerator)
		{
			foreach (var stampDto in enumerator.Enumerate())
			{
				_stampsRepository.Add(StampConverter.ToStamp(stampDto));
			}
		}
	}
}
