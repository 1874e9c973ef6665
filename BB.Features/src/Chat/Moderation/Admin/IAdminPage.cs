using System.Threading.Tasks;

namespace BB.Features.Chat.Moderation.Admin
{
    /// <summary>
    /// Provides the admin page address.
    /// </summary>
    public interface IAdminPage
    {
        Task<string> GetUrlAsync();
    }
}
