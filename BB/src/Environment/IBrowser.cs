/*
 * Opens a URI that is given as a plain string rather than a Uri object.
 */
namespace BB.Environment
{
    public interface IBrowser
    {
        void BrowseUri(string uri);
    }
}
