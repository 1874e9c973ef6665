/*
 * Like IRequestCollector, but each call also takes the RPC method name.
 */
namespace BB.Features.Communication
{
    public interface IRequestDataCollectorWithDiagnostics<T> where T : class
    {
        void Collect(IDataEnumerator<T> enumerator, string rpcMethod);
    }
}
