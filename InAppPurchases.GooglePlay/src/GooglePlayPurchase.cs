/*
 * Google Play form of Purchase, holding the order id, the original purchase JSON, the signature
 * and the token. It is valid only when the JSON, signature and token are all non-empty. GetValues
 * returns the JSON and signature under the two keys that GetUniqueKeys lists. ToString adds only
 * the JSON and signature, and only when they are present.
 */
using XLog;
using InAppPurchases;
using System.Collections.Generic;
using System.Text;

namespace InAppPurchases.GooglePlay
{
	public class GooglePlayPurchase : Purchase
	{
		public string OrderId;
		public string PurchaseOriginalJson;
		public string PurchaseSignature;
		public string PurchaseToken;

		internal GooglePlayPurchase() : base()
		{
		}

		public override PurchaseType PurchaseType => PurchaseType.GooglePlay;

		public override bool IsValid =>
			 !string.IsNullOrEmpty(PurchaseOriginalJson) &&
			 !string.IsNullOrEmpty(PurchaseSignature) &&
			 !string.IsNullOrEmpty(PurchaseToken);

		public override string[] GetUniqueKeys() => new[] { "signedData", "signature" };

		public override IDictionary<string, string> GetValues()
		{
			var values = new Dictionary<string, string>();
			values.Add("signedData", PurchaseOriginalJson);
			values.Add("signature", PurchaseSignature);

			return values;
		}

		public override string ToString()
		{
			var str = new StringBuilder();
			str.Append(base.ToString());

			if (!string.IsNullOrEmpty(PurchaseOriginalJson))
			{
				str.AppendFormat(", PurchaseOriginalJson: {0}", PurchaseOriginalJson);
			}

			if (!string.IsNullOrEmpty(PurchaseSignature))
			{
				str.AppendFormat(", PurchaseSignature: {0}", PurchaseSignature);
			}

			return str.ToString();
		}
	}
}
