/*
 * Creates postcard content from a city facade.
 */
using BB.Features.City;
using BB.Assets;

namespace BB.Features.Postcard
{
    public interface IPostcardFactory
    {
        IPostcardContent Create(ICityFacade cityFacade);
    }
}
