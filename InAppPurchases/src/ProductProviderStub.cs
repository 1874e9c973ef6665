/*
 * A product provider that needs no store. Initialize always returns true, and GetProduct returns a
 * new Product with only the sku set, so IsAvailable is false. GetProducts returns an empty
 * dictionary whatever forceRefresh is.
 */
namespace InAppPurchases
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class ProductProviderStub : IProductProvider
    {
        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<Product> GetProduct(string productName)
        {
            return Task.FromResult(new Product(productName));
        }

        public Task<IReadOnlyDictionary<string, Product>> GetProducts(bool forceRefresh = false)
        {
            IReadOnlyDictionary<string, Product> result = new Dictionary<string, Product>();

            return Task.FromResult(result);
        }
    }
}
