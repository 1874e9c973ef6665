/*
 * Base for Appboy services: SetupUserData runs the subclass's SetupUserDataInternal, logs the user
 * on success, and turns any exception into a reported AppboyFailToSetUser error instead of
 * rethrowing it.
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using XLog;

namespace BB.Features.Appboy
{
    public abstract class AppboyServiceBase : IAppboyService
    {
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AppboyServiceBase));

	    private readonly IErrorHandler _errorHandler;

	    public AppboyServiceBase(IErrorHandler errorHandler)
	    {
		    _errorHandler = errorHandler;
	    }

		public void SetupUserData(AppboyInfo appboyInfo)
        {
            try
            {
                SetupUserDataInternal(appboyInfo);
                
                // Reached only if SetupUserDataInternal returned without throwing.
                Log.Info(string.Format("Set user " + appboyInfo.User + " on Appboy"));
            }
            catch (Exception e)
            {
                _errorHandler.Handle(new ReportableError(Errors.AppboyFailToSetUser,
                    "Fail to set user on Appboy", e));
            }
        }
	    
	    protected abstract void SetupUserDataInternal(AppboyInfo appboyInfo);
	}
}
