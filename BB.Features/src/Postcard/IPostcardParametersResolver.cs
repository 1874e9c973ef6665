/*
 * Picks the postcard type to start with, and resolves the controller parameters for a given type.
 */
namespace BB.Features.Postcard
{
    public interface IPostcardParametersResolver
    {
        PostcardType GetInitalPostcardType();
        PostcardController.Parameters GetParameters(PostcardType type);
    }
}
