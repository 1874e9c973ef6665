/*
 * Abstract base shared by the passport tab controllers; it adds no members of its own to
 * ControllerBase.
 */
using BB.Controllers;

namespace BB.Features.Passport.Tabs
{
    public abstract class PassportTabControllerBase : ControllerBase
    {
        protected PassportTabControllerBase()
        {
        }
    }
}
