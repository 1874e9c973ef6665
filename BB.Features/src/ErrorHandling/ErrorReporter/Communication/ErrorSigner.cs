/*
 * Signs error report data with MD5.Hash over a hash string followed by the data. The hash string
 * is read once, in the constructor, from the dynamic config key communication:error_secret_hash.
 * Reading AuthKey always throws.
 */
using BB.Features.Communication.Common;
using BB.Features.Communication.Utils;
using DynamicConfig;

namespace BB.Features.ErrorHandling.ErrorReporter.Communication
{
	internal class ErrorSigner : ISigner, IAuthKeyProvider
	{
		private readonly string _secreteHash;

		public ErrorSigner(IDynamicConfig dynamicConfig)
		{
			_secreteHash = dynamicConfig.Get<string>("communication:error_secret_hash");
		}

		public string AuthKey => throw new System.NotSupportedException();

		public string Sign(string data)
		{
			return MD5.Hash(_secreteHash + data);
		}
	}
}
