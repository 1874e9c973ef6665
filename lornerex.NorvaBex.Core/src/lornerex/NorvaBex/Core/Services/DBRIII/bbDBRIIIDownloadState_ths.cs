/*
 * Tracks the phase of a download cycle together with its start time and next scheduled time, each
 * behind one private lock so separate threads can read and set them. The values start as sleeping
 * and DateTime.MinValue.
 */
namespace lornerex.NorvaBex.Core.Services.DBRIII
{
	public class bbDBRIIIDownloadState_ths
	{
		public enum enState
		{
			sleeping,
			waiting,
			downloading
		}

		private readonly object LOCK = new();
		private enState st = enState.sleeping;
		public enState State { get { lock (LOCK) return st; } set { lock (LOCK) st = value; } }

		private DateTime ds = DateTime.MinValue;
		public DateTime DownloadStart { get { lock (LOCK) return ds; } set { lock (LOCK) ds = value; } }
		private DateTime dn = DateTime.MinValue;
		public DateTime NextDownload { get { lock (LOCK) return dn; } set { lock (LOCK) dn = value; } }
	}
}
