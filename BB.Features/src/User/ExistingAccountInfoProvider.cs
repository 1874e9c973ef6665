/*
 * Tracks which external sign-in accounts (Facebook, OneConnect, Apple) the user has. Initialize
 * sets the three flags from the account data. After that, each account-linked event from the
 * aggregator turns the matching flag on. The subscription made in the constructor stays live until
 * Dispose removes it.
 */
using System;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.LinkAccount;
using BB.Features.User.Inventory;

namespace BB.Features.User
{
	internal sealed class ExistingAccountInfoProvider : IExistingAccountInfoProvider, IUserSettingsInitializer
	{
		private readonly ILinkAccountEventAggregator _linkAccountEventAggregator;

		public ExistingAccountInfoProvider(ILinkAccountEventAggregator linkAccountEventAggregator) 
		{
			_linkAccountEventAggregator = linkAccountEventAggregator;
			_linkAccountEventAggregator.AccountLinked.Subscribe(OnAccountLinked);
		}

		public bool HasFacebookAccount { get; private set; }

		public bool HasOneConnectAccount { get; private set; }

		public bool HasAppleAccount { get; private set; }

		/// <summary>
		/// Overwrites all three flags, so a later call can turn a flag set by an event back to
		/// false.
		/// </summary>
		public void Initialize(AccountDto account)
		{
			HasFacebookAccount = !string.IsNullOrEmpty(account.game.fb_user_id);
			HasOneConnectAccount = !string.IsNullOrEmpty(account.game.ocid);
			HasAppleAccount = account.game.hasAppleAccount;
		}

		public void Dispose() => _linkAccountEventAggregator.AccountLinked.Unsubscribe(OnAccountLinked);

		/// <summary>
		/// Only ever sets flags to true, and both Facebook variants share one flag. Any other OAuth
		/// type throws.
		/// </summary>
		private void OnAccountLinked(OAuthType oAuthType)
		{
			switch (oAuthType)
			{
				case OAuthType.Facebook:
				case OAuthType.FacebookLimited:
					HasFacebookAccount = true;
					break;
				case OAuthType.OneConnect:
					HasOneConnectAccount = true;
					break;
				case OAuthType.Apple:
				    HasAppleAccount = true;
				    break;
				default:
					throw new ArgumentOutOfRangeException(nameof(oAuthType), oAuthType, null);
			}
		}
	}
}
