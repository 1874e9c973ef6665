/*
 * Receives notice that a login view was shown from a given prompt source, and notice of a
 * successful login.
 */
namespace BB.App.Login
{
    public interface ILoginPromptSourceContext
    {
        void HandleLoginViewShown(LoginPromptSource promptSource);
        void HandleSuccessLogin();
    }
}
