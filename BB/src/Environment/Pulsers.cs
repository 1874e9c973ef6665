/*
 * Shares the name of the frame pulser as a string constant.
 */
using System;

namespace BB.Environment
{
    public static class Pulsers
	{
		public const string GamePulser = "FramePulse"; //Frame pulser
	}
}
