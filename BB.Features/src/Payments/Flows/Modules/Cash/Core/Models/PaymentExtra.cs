/*
 * Payment record for one cash purchase: named product and purchase fields plus a free-form extras
 * dictionary. GetContext flattens both into one dictionary, and Update reads such a dictionary
 * back. GetDiagnosticInfo produces analytics keys. TransientOld holds runtime state excluded from
 * JSON, such as a captured exception and a rewards group id, which Reset clears.
 */
using Core;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using System.Collections.Generic;
using BB.Utils;
using BB.Features.Payments.Flows.Modules.Cash.Utils;
using BB.MonosyneExt;
using BB.Features.Payments.Cash.Flow;

namespace BB.Features.Payments.Flows.Modules.Cash.Core.Models
{
	public class PaymentExtra : System.IEquatable<PaymentExtra>
	{
		/// <summary>
		/// Keys shared by GetContext and Update, so a context produced by one can be read back by
		/// the other.
		/// </summary>
		private const string ProductIdField = "product_id";
		private const string ProductSkuField = "product_sku";
		private const string CostField = "cost";
		private const string CurrencyTypeField = "currency_type";
		private const string UserIdField = "user_id";
		private const string SceneField = "scene";
		private const string RefIdField = "ref_id";
		private const string PurchaseGuidField = "purchase_guid";
		private const string StartTimeField = "start_time";

		/// <summary>
		/// Free-form fields; GetContext puts them under the named fields, and Update merges into
		/// them without clearing.
		/// </summary>
		private readonly Dictionary<string, object> _extraFields = new Dictionary<string, object>(0);
		private CashPaymentTicketBuilder _paymentTicketBuilder;

		[JsonIgnore]
		public readonly TransientInfo TransientOld = new TransientInfo();

		public ulong TransactionId;
		
		public int ProductId;
		public string ProductSku;
		public string Cost;
		public string CurrencyType;
		public string ProductUrl;
		
		public string PurchaseType;
		public string PurchaseContext;
		
		public string PurchaseGuid;
		
		public long StartTime;
		public string UserId;
		public string Scene;
		public string RefId;

		[JsonIgnore]
		internal CashPaymentTicketBuilder PaymentTicketBuilder
		{
			// Built lazily from this instance on first read and then cached; assigning null makes
			// the next read rebuild it.
			get => _paymentTicketBuilder ?? (_paymentTicketBuilder = CashPaymentTicketBuilder.CreateFrom(this));
			set => _paymentTicketBuilder = value;
		}

		/// <summary>
		/// Zero means unset in these checks, so a real id or timestamp of zero reads as missing.
		/// </summary>
		public bool HasTransactionId => TransactionId != 0;
		public bool HasProductId => ProductId != 0;
		public bool HasStartTime => StartTime != 0;
		

		/// <summary>
		/// Only UserId and ProductSku are compared, so two separate purchases of the same SKU by
		/// the same user are equal regardless of GUID or transaction id.
		/// </summary>
		public bool Equals(PaymentExtra other)
		{
			if (other == null)
				return false;

			return UserId == other.UserId
			       && ProductSku == other.ProductSku;
		}

		public Dictionary<string, object> GetContext()
		{
			// Extras are copied first and the named fields are written over them, so a named field
			// wins over an extra with the same key. TransactionId, PurchaseType, PurchaseContext
			// and ProductUrl are not included.
			var extraFieldsClone = new Dictionary<string, object>(_extraFields)
			{
				[ProductIdField] = ProductId,
				[ProductSkuField] = ProductSku,
				[CostField] = Cost,
				[CurrencyTypeField] = CurrencyType,
				[PurchaseGuidField] = PurchaseGuid,
				[StartTimeField] = StartTime,
				[UserIdField] = UserId,
				[SceneField] = Scene,
				[RefIdField] = RefId
			};
			return extraFieldsClone;
		}

		public void SetExtraFields(IReadOnlyDictionary<string, object> extraFields)
		{
			_extraFields.Clear();
			_extraFields.Merge(extraFields);
		}

		public IReadOnlyDictionary<string, object> GetExtraFields()
		{
			return _extraFields;
		}

		/// <summary>
		/// Reads each named field with GetSafe, then merges the whole dictionary into the extras,
		/// including the named keys, without clearing earlier extras.
		/// </summary>
		public void Update(IDictionary<string, object> values)
		{
			ProductId = values.GetSafe<int>(ProductIdField);
			ProductSku = values.GetSafe<string>(ProductSkuField);
			Cost = values.GetSafe<string>(CostField);
			CurrencyType = values.GetSafe<string>(CurrencyTypeField);
			PurchaseGuid = values.GetSafe<string>(PurchaseGuidField);
			StartTime = values.GetSafe<long>(StartTimeField);
			UserId = values.GetSafe<string>(UserIdField);
			Scene = values.GetSafe<string>(SceneField);
			RefId = values.GetSafe<string>(RefIdField);
			_extraFields.Merge(values);
		}
		
		public IReadOnlyDictionary<string, object> GetDiagnosticInfo()
		{
			var info = new Dictionary<string, object>
			{
				["payment_product_sku"] = ProductSku,
				["payment_product_id"] = ProductId,
				["payment_product_cost"] = Cost,
				["payment_product_currency"] = CurrencyType,
				["payment_scene"] = Scene,
				["payment_transaction_owner_id"] = UserId,
				["payment_transaction_server_guid"] = PurchaseGuid
			};

			if (HasTransactionId)
			{
				info.Add("payment_transaction_server_id", TransactionId);
			}
			
			if (HasStartTime)
			{
				// StartTime is read as seconds since the Unix epoch; for example, 60 becomes one
				// minute past the epoch. It is formatted with the current culture's general "G"
				// pattern.
				var datetime = System.TimeSpan.FromSeconds(StartTime).FromUnixTime();
				var datetimeString = datetime.ToString("G");
				info.Add("payment_transaction_started_processing_at", datetimeString);
			}

			return info;
		}

		/// <summary>
		/// Prints the extras as JSON and every public field; the transient info and the ticket
		/// builder are left out.
		/// </summary>
		public override string ToString()
		{
			return
				$"{nameof(_extraFields)}: {_extraFields.ToJsonStringValue()}" +
				$", {nameof(TransactionId)}: {TransactionId}" +
				$", {nameof(ProductId)}: {ProductId}" +
				$", {nameof(ProductSku)}: {ProductSku}" +
				$", {nameof(Cost)}: {Cost}" +
				$", {nameof(CurrencyType)}: {CurrencyType}" +
				$", {nameof(PurchaseType)}: {PurchaseType}" +
				$", {nameof(PurchaseContext)}: {PurchaseContext}" +
				$", {nameof(PurchaseGuid)}: {PurchaseGuid}" +
				$", {nameof(StartTime)}: {StartTime}" +
				$", {nameof(UserId)}: {UserId}" +
				$", {nameof(Scene)}: {Scene}" +
				$", {nameof(RefId)}: {RefId}";
		}

		/// <summary>
		/// Runtime state kept beside the payment record and excluded from JSON; its constructor is
		/// internal, so code outside this assembly cannot create one.
		/// </summary>
		public class TransientInfo
		{
			private ExceptionDispatchInfo _exceptionDispatchInfo;
			private long? _rewardsGroupId;
            
			public long RewardsGroupId
			{
				// Reading before any value is set throws InvalidOperationException from
				// Nullable.Value; check HasRewardsGroupId first.
				get => _rewardsGroupId.Value;
				set => _rewardsGroupId = value;
			}

			public AppException Exception
			{
				get
				{
					if (_exceptionDispatchInfo != null)
					{
						return (AppException) _exceptionDispatchInfo.SourceException;
					}
                    
					return null;
				}

				// Capturing keeps the original stack trace for ThrowIfException. Assigning null
				// throws because Capture rejects null, so use Reset to clear it.
				set => _exceptionDispatchInfo = ExceptionDispatchInfo.Capture(value);
			}

			public PaymentsVerificationResult VerificationResult;
			
			public bool FirstPurchase;
			public int ErrorCode;
			
			public bool HasRewardsGroupId => _rewardsGroupId != null;
			public bool HasErrorCode => ErrorCode != 0;
			
			internal TransientInfo() { }
			
			public void ThrowIfException()
			{
				// Rethrows the stored exception with its original stack trace; does nothing when
				// none is stored.
				_exceptionDispatchInfo?.Throw();
			}
			
			/// <summary>
			/// Clears the group id, exception, first-purchase flag and error code;
			/// VerificationResult keeps its value.
			/// </summary>
			public void Reset()
			{
				_rewardsGroupId = default;
				_exceptionDispatchInfo = null;
				FirstPurchase = false;
				ErrorCode = 0;
			}
		}
	}
}
