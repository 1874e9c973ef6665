/*
 * Returns an IDisposable created for a given LoginSource.
 */
using System;
using BB.Features.Communication.Authentication;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemSocialLoginHandler
	{
		IDisposable Create(LoginSource source);
	}
}
