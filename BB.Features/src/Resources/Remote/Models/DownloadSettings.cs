/*
 * Immutable options for one download, a priority flag and a timeout; the two shared presets differ
 * only in the priority flag and both use a zero timeout.
 */
using System;

namespace BB.Features.Resources.Remote.Models
{
public class DownloadSettings
{
	public readonly bool HighPriority;

	public readonly TimeSpan Timeout;
	
	public static readonly DownloadSettings Default = new(false, TimeSpan.Zero);
	public static readonly DownloadSettings WithHighPriority = new(true, TimeSpan.Zero);

	public DownloadSettings(bool highPriority, TimeSpan timeout)
	{
		HighPriority = highPriority;
		Timeout = timeout;
	}
}
}
