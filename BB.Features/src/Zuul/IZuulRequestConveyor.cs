/*
 * Sends a request to an address, with the request object coming from a factory delegate, and
 * returns a typed class result.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Zuul
{
    public interface IZuulRequestConveyor
    {
        public Task<T> MakeRequestAsync<T>(
            ZuulRpcAddress zuulRpcAddress,
            Func<object> requestDtoFactory) where T : class;
    }
}
