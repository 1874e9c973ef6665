/*
 * Looks up catalog products by name, either one at a time or all together as a string-keyed
 * dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace InAppPurchases
{
    public interface IProductProvider
    {
        Task<Product> GetProduct(string productName);
        Task<IReadOnlyDictionary<string, Product>> GetProducts(bool forceRefresh = false);
    }
}
