/*
 * Resolves asynchronously which SKU type a named product belongs to.
 */
using System.Threading.Tasks;

namespace InAppPurchases
{
    public interface ISkuTypeProvider
    {
        Task<SkuType> GetSkuType(string productName);
    }
}
