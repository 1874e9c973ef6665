/*
 * Overload for calls with no request DTO, supplying a factory that returns one shared empty object
 * instance.
 */
using System.Threading.Tasks;

namespace BB.Features.Zuul
{
    public static class ZuulRequestConveyorExtensions
    {
        /// <summary>
        /// A single instance is reused by every such call.
        /// </summary>
        private static readonly object EmptyRequest = new object();

        public static Task<T> MakeRequestAsync<T>(this IZuulRequestConveyor @this, ZuulRpcAddress zuulRpcAddress) where T: class
        {
            return @this.MakeRequestAsync<T>(zuulRpcAddress, GetEmptyRequest);
        }

        private static object GetEmptyRequest()
        {
            return EmptyRequest;
        }
    }
}
