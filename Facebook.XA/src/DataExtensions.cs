/*
 * Reads Graph API JSON into the shared model: a user profile with friend counts, liked pages and
 * granted permissions, and a list of granted permission names.
 */
using System;
using System.Collections.Generic;
using Facebook.Common.Model;
using Org.Json;

namespace Facebook.XA
{
	public static class DataExtensions
	{
		public static FacebookUser ToUser(this JSONObject map)
		{
			if (map == null)
			{
				throw new ArgumentNullException("map");
			}

			// These defaults stay when the friends block or its parts are absent: zero counts and
			// an empty cursor, which makes GetMe skip extra paging.
			var friendsCount = 0;
			var friendsInAppCount = 0;
			var afterCursor = string.Empty;

			var friends = map.OptJSONObject("friends");
			if (friends != null)
			{
				var summary = friends.OptJSONObject("summary");
				if (summary != null)
				{
					// The total comes from the summary, while friendsInAppCount counts only the
					// entries on this first page.
					friendsCount = summary.GetInt("total_count");
				}

				var data = friends.OptJSONArray("data");
				if (data != null)
				{
					friendsInAppCount = data.Length();
				}

				var paging = friends.OptJSONObject("paging");
				if (paging != null)
				{
					// A cursor is kept only when paging has a non-blank next link and a cursors
					// object containing after.
					if (paging.Has("next") && paging.Has("cursors") && !string.IsNullOrWhiteSpace(paging.GetString("next")))
					{
						var cursors = paging.OptJSONObject("cursors");
						if (cursors != null && cursors.Has("after"))
						{
							afterCursor = cursors.GetString("after");
						}
					}
				}
			}

			// OptString yields a value even when gender is missing. Only male or female, in any
			// letter case, map to those values; anything else becomes Other.
			var gender = map.OptString("gender");

			var likes = new List<string>();
			var likedPages = map.OptJSONObject("likes");
			if (likedPages != null)
			{
				var data = likedPages.OptJSONArray("data");
				if (data != null)
				{
					for (var i = 0; i < data.Length(); i++)
					{
						// Only the liked page ids on this page of likes are collected.
						likes.Add(data.GetJSONObject(i).GetString("id"));
					}
				}
			}

			// The permissions, name, first_name and id keys are read with Get methods, so a
			// missing key throws. last_name and email fall back to defaults instead.
			var permissions = GetPermissions(map.GetJSONObject("permissions"));
			return new FacebookUser
			{
				Name = map.GetString("name"),
				FirstName = map.GetString("first_name"),
				LastName = map.OptString("last_name", string.Empty),
				Id = map.GetString("id"),
				Email = map.OptString("email"),
				Gender = string.Equals(gender, "male", StringComparison.OrdinalIgnoreCase) ? Gender.Male : string.Equals(gender, "female", StringComparison.OrdinalIgnoreCase) ? Gender.Female : Gender.Other,
				FriendsCount = friendsCount,
				FriendsInAppCount = friendsInAppCount,
				LikedPages = likes.ToArray(),
				Permissions = permissions.ToArray(),
				AfterCursor = afterCursor
			};
		}

		/// <summary>
		/// Expects a data array of permission entries and returns the granted permission names in
		/// response order; an empty array gives an empty list.
		/// </summary>
		public static List<string> GetPermissions(JSONObject map)
		{
			var result = new List<string>();
			var perms = map.GetJSONArray("data");
			for (var i = 0; i < perms.Length(); i++)
			{
				var perm = perms.Get(i) as JSONObject;
				// Granted permissions have have "status" set to "granted"
				// Declined permissions have a status set to "declined"
				if (perm.GetString("status") != "granted")
				{
					continue;
				}

				result.Add(perm.GetString("permission"));
			}

			return result;
		}
	}
}
