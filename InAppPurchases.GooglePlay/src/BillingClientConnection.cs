/*
 * Wraps one Android BillingClient and hands it out, through an adapter, via a task that completes
 * when billing setup finishes. The client is built with a purchase listener and pending purchases
 * enabled. The constructor starts connecting at once. GetClient returns the current connection
 * task, and starts a new attempt if the service disconnected or setup failed. Setup and disconnect
 * callbacks from the state listener move the state between Disconnected, Connecting and Connected,
 * and resolve or fault that task. After Dispose, GetClient throws.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using XLog;
using InAppPurchases.GooglePlay.Adapters;
using InAppPurchases.GooglePlay.Extension;

namespace InAppPurchases.GooglePlay
{
	internal class BillingClientConnection : IDisposable
	{
		static readonly Logger Log = LogManager.Default.GetLogger("BillingClientConnection");

		public enum ConnectionState
		{
			Disconnected,
			Connecting,
			Connected,
			Disposed,
		}

		readonly object _syncStart = new object();
		readonly BillingClientStateListener _billingClientStateListener;
		readonly PurchaseUpdatedListener _purchaseListener;

		/// <summary>
		/// Holds the same client and purchase listener as this class, so every caller of GetClient
		/// gets this one instance.
		/// </summary>
		BillingClientAdapter _adapter;
		BillingClient _client;
		/// <summary>
		/// A new source is created for each connection attempt; callers still awaiting an earlier
		/// attempt keep that earlier task.
		/// </summary>
		TaskCompletionSource<BillingClientAdapter> _connectionTcs;
		/// <summary>
		/// Starts as Disconnected, the enum's zero value, which is what lets the constructor's
		/// StartConnection proceed.
		/// </summary>
		ConnectionState _state;

		public BillingClientConnection(Activity activity)
		{
			_purchaseListener = new PurchaseUpdatedListener();
			_purchaseListener.PurchaseUpdated += OnPurchaseUpdated;

			_client = BillingClient.NewBuilder(activity)
				.SetListener(_purchaseListener)
				.EnablePendingPurchases()
				.Build();

			_adapter = new BillingClientAdapter(activity, _client, _purchaseListener);

			_billingClientStateListener = new BillingClientStateListener();
			_billingClientStateListener.BillingServiceDisconnected += OnBillingServiceDisconnected;
			_billingClientStateListener.BillingSetupFinished       += OnBillingSetupFinished;

			StartConnection();
		}

		/// <summary>
		/// In Connecting this returns the pending task, and in Connected the completed one. For
		/// example, after a disconnect callback the next call starts a new attempt and returns its
		/// fresh task.
		/// </summary>
		public Task<BillingClientAdapter> GetClient()
		{
			if (_state == ConnectionState.Disposed)
			{
				throw new ObjectDisposedException(nameof(BillingClientConnection) + " is disposed.");
			}

			if (_state == ConnectionState.Disconnected)
			{
				Log.Info("Restarting connection to billing service");

				StartConnection();
			}

			return _connectionTcs.Task;
		}

		/// <summary>
		/// A second call logs a warning and returns. The client is ended before its reference is
		/// cleared.
		/// </summary>
		public void Dispose()
		{
			Log.Info("Dispose");

			if (_state == ConnectionState.Disposed)
			{
				Log.Warn("Dispose called after disposed.");
				return;
			}

			_state = ConnectionState.Disposed;

			_client.EndConnection();

			_purchaseListener.PurchaseUpdated -= OnPurchaseUpdated;
			_client = null;
			_adapter = null;

			_billingClientStateListener.BillingServiceDisconnected -= OnBillingServiceDisconnected; ;
			_billingClientStateListener.BillingSetupFinished       -= OnBillingSetupFinished;
		}

		void OnBillingServiceDisconnected()
		{
			if (_state != ConnectionState.Disposed)
			{
				Log.Info("Billing service disconnected");
				_state = ConnectionState.Disconnected;
			}
			else
			{
				Log.Warn("OnBillingServiceDisconnected called after dispose.");
			}
		}

		/// <summary>
		/// A failed result sets Disconnected, so the next GetClient retries. TrySet calls do
		/// nothing if the task is already completed.
		/// </summary>
		void OnBillingSetupFinished(BillingResult billingResult)
		{
			Log.Info($"OnBillingSetupFinished {billingResult.ToDebugString()}");

			if (_state == ConnectionState.Disposed)
			{
				Log.Error("OnBillingSetupFinished called after dispose.");
				return;
			}

			if (billingResult.ResponseCode == BillingResponseCode.Ok)
			{
				Log.Info("Billing client connected");
				_state = ConnectionState.Connected;
				_connectionTcs.TrySetResult(_adapter);
			}
			else
			{
				Log.Warn("Failed connect to billing service");

				_state = ConnectionState.Disconnected;
				_connectionTcs.TrySetException(new BillingClientException("Could not start billing service connection"));
			}
		}

		void StartConnection()
		{
			// The unlocked check skips the lock for the common case; the check inside the lock
			// stops two concurrent callers from both creating a source and calling
			// StartConnection.
			if (_state != ConnectionState.Disconnected)
			{
				Log.Warn($"Trying to start connection in state {_state}");
				return;
			}

			lock (_syncStart)
			{
				if (_state != ConnectionState.Disconnected)
				{
					return;
				}

				Log.Info("Start connection to billing service");

				_state = ConnectionState.Connecting;
				// Continuations of awaiting callers are queued instead of running inline inside
				// the billing setup callback.
				_connectionTcs = new TaskCompletionSource<BillingClientAdapter>(
					TaskCreationOptions.RunContinuationsAsynchronously);

				// Observes a faulted task so a failed setup with no awaiter is logged rather than
				// surfacing as an unobserved task exception.
				_connectionTcs.Task.ContinueWith(t =>
				{
					Log.Info($"Connection to BillingService have failed with exception. Preventing unhandled exception [{t.Exception}].");
				}, TaskContinuationOptions.OnlyOnFaulted);

				_client.StartConnection(_billingClientStateListener);
			}
		}

		/// <summary>
		/// Only logs the update.
		/// </summary>
		void OnPurchaseUpdated(BillingClientResult billingClientResult)
		{
			Log.Info($"Purchases updated in state = {_state}, billingClientResult = {billingClientResult}");
		}
	}
}
