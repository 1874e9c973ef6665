using BB.Assets;
using Monosyne;

namespace BB.Features.Login.Views
{
    /// <summary>
    /// The login popup; it closes with a result when the player chooses to connect.
    /// </summary>
    public interface ILoginPopup : IContentViewWithResult<Unit>
    {
    }
}
