/*
 * Loads a typed config by path, either asynchronously wrapped in an OperationResult or
 * synchronously, returning the model directly.
 */
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.ResourceConfig
{
    public interface IResourceConfigLoader
    {
        Task<OperationResult<TModel>> GetConfigAsync<TModel>(string path, CancellationToken token)
            where TModel : class;

        TModel GetConfig<TModel>(string path);
    }
}
