using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Communication.FirstViewDisplayedInstrumentation.Api
{
    public interface IFirstViewDisplayedInstrumentationApi
    {
        Task InstrumentateAsync(CancellationToken cancellationToken);
    }
}
