#nullable enable

using BB.Features.Bsn.Shared.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Shared.Views
{
	using System;

	/// <summary>
	/// Table of friend invitations; its events forward the row clicks.
	/// </summary>
	public interface IFriendsCenterRequestsTableComponent
	{
		/// <summary>
		/// Events may have no subscribers, so callers raise them null-safely.
		/// </summary>
		event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel>?
			AcceptClicked;

		event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel>?
			DeclineClicked;

		event Action<IFriendsCenterInvitationElementTemplateView, FriendsCenterInvitationElementDataModel>?
			AvatarClicked;

		/// <summary>
		/// Container where the loading state of the table is shown.
		/// </summary>
		ContainerNode LoadingContainer { get; }
		void SetData(FriendsCenterInvitationDataModel model);
		/// <summary>
		/// Sets the number of requests displayed by the table.
		/// </summary>
		void SetRequestsAmount(int count);
	}
}
