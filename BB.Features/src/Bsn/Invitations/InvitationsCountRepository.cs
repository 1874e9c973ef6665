/*
 * Tracks friend-invitation counts as two user-id sets, not-viewed and viewed, plus hidden counts
 * for invitations the server counts but did not list. Set replaces everything from server data
 * without raising Updated, and the later calls update the sets and raise Updated with a fresh
 * Count when a listed id changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.Bsn.Invitations {
  public class InvitationsCountRepository : IInvitationsCountRepository {
    public event Action<InvitationsCountModel> Updated = a => { };

    /// <summary>
    /// A set per state, so adding the same user twice does not change the counts.
    /// </summary>
    private HashSet<string> _newInvitationsUserIds = new HashSet<string>();
    private HashSet<string> _pendingInvitationsUserIds = new HashSet<string>();
    private int _hiddenViewedCount;
    private int _hiddenNotViewedCount;

    public bool Initialized { get; private set; }

    /// <summary>
    /// First value is not-viewed invitations, second is viewed, each including the hidden part.
    /// </summary>
    public InvitationsCountModel Count =>
        new InvitationsCountModel(
            _newInvitationsUserIds.Count + _hiddenNotViewedCount,
            _pendingInvitationsUserIds.Count + _hiddenViewedCount);

    public void Add(string userId) {
      if (_newInvitationsUserIds.Add(userId)) {
        Updated(Count);
      }
    }

    public void Remove(string userId) {
      // || short-circuits: an id found in the not-viewed set is not also looked up in the viewed
      // set.
      if (_newInvitationsUserIds.Remove(userId) || _pendingInvitationsUserIds.Remove(userId)) {
        Updated(Count);
      }
    }

    public void MarkAllViewed() {
      var changed = false;
      foreach (var userId in _newInvitationsUserIds.ToList()) {
        if (_newInvitationsUserIds.Remove(userId) && _pendingInvitationsUserIds.Add(userId)) {
          changed = true;
        }
      }

      // Hidden not-viewed invitations count as viewed from now on. This change alone does not
      // raise Updated.
      _hiddenViewedCount += _hiddenNotViewedCount;
      _hiddenNotViewedCount = 0;
      if (changed) {
        Updated(Count);
      }
    }

    public void Set(FriendsCenterInvitationsData invitationsData) {
      _newInvitationsUserIds = invitationsData.Invitations
          .Where(x => !x.IsViewed)
          .Select(x => x.User.Profile.UserId)
          .ToHashSet();
      _pendingInvitationsUserIds = invitationsData.Invitations
          .Where(x => x.IsViewed)
          .Select(x => x.User.Profile.UserId)
          .ToHashSet();

      // Example: TotalCount 10, ViewedCount 4, and 6 listed with 3 not viewed: hidden not-viewed
      // is 10 - 4 - 3 = 3, and hidden viewed is 4 - 3 = 1.
      if (invitationsData.TotalCount > invitationsData.Invitations.Count) {
        _hiddenNotViewedCount =
            invitationsData.TotalCount - invitationsData.ViewedCount - _newInvitationsUserIds.Count;
        _hiddenViewedCount = invitationsData.ViewedCount - _pendingInvitationsUserIds.Count;
      }
      else {
        _hiddenViewedCount = 0;
        _hiddenNotViewedCount = 0;
      }

      Initialized = true;
    }
  }
}
