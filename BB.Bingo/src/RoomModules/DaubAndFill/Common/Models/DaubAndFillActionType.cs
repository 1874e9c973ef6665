/*
 * Numbers the two daub-and-fill action kinds from 1, so the enum's default value, 0, matches
 * neither kind.
 */
using System;

namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	public enum DaubAndFillActionType : int
	{
		Progress = 1,
		Daub = 2,
	}
}
