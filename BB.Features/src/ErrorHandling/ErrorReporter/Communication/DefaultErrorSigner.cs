/*
 * Signs error report data with MD5.Hash over the SecreteHash constant followed by the data;
 * reading AuthKey always throws NotSupportedException.
 */
using System;
using BB.Features.Communication.Common;
using BB.Features.Communication.Utils;

namespace BB.Features.ErrorHandling.ErrorReporter.Communication
{
	internal class DefaultErrorSigner : ISigner, IAuthKeyProvider
	{
		private const string SecreteHash = "<ERROR_SECRET_HASH>";

		public string AuthKey => throw new NotSupportedException();

		public string Sign(string data)
		{
			return MD5.Hash(SecreteHash + data);
		}
	}
}
