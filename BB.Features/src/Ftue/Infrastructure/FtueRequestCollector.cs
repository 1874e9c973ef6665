/*
 * Passes the first FtueDto produced by the enumerator to the info collector's TryCollect.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using System.Linq;

namespace BB.Features.Ftue.Infrastructure
{
    internal class FtueRequestCollector : IRequestCollector<FtueDto>
    {
        private readonly IFtueInfoCollector _infoCollector;

        public FtueRequestCollector(IFtueInfoCollector infoCollector)
        {
            _infoCollector = infoCollector;
        }

        public void Collect(IDataEnumerator<FtueDto> enumerator)
        {
            // Any further items are ignored. An empty sequence passes FtueDto's default value to
            // TryCollect.
            _infoCollector.TryCollect(enumerator.Enumerate().FirstOrDefault());
        }
    }
}
