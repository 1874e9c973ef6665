/*
 * Chooses a phone or tablet layout from the device's screen type and stores it statically.
 * CurrentLayout throws until an instance has been constructed, and each new instance overwrites
 * the shared value.
 */
using BB.Device;

namespace BB.Layout
{
	public class LayoutInfo
	{
		private static LayoutProfile? _current;

		public LayoutInfo (IDeviceInfo deviceInfo)
		{
			_current = deviceInfo.ScreenLayoutType == ScreenLayoutType.Phone ? LayoutProfile.Phone : LayoutProfile.Tablet;
		}

		public static LayoutProfile CurrentLayout {
			get {
				if (!_current.HasValue) {
					throw new System.InvalidOperationException ($"{nameof(LayoutInfo)} should be initialized first.");
				}

				return _current.Value;
			}
		}
	}
}
