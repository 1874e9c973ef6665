#pragma warning disable 1591

namespace BB.App.GooglePlay {
	
	
	public partial class Resource {
		
		public partial class Styleable {
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}

		public partial class Xml {
			
			// aapt resource value: 0x7F100000
			public const int image_share_filepaths = 2131755008;
			
			// aapt resource value: 0x7F100001
			public const int network_security_config = 2131755009;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
