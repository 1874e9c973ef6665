/*
 * Creates byte-backed resources through static factories and keeps a process-wide registry of weak
 * references, so repeated requests for the same source return the same live instance. Each factory
 * looks up an existing entry by source kind and normalized ID. If none is found, it builds the
 * subclass through a constructor that accepts only the per-process pass, registers it, and loads
 * it: embedded, data and custom sources synchronously, file and web sources on a background task.
 * Loading hands the bytes to the subclass's CreateResource and moves State from Pending to Loaded
 * or Error, and WaitForLoadAsync and OnLoaded let callers wait for that. All shared state is
 * guarded by one static lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using lornerex.App.IO;
using lornerex.App.Web;

namespace lornerex.App
{
	public abstract class bbResource_ths
	{

		private enum enSource
		{
			file, embedded, data, custom, web
		}

		/// <summary>
		/// Set once per process to a fresh GUID in the static constructor; its only job is to
		/// reject constructor calls that don't come from the factories.
		/// </summary>
		private static readonly string secretPass = null;


		private static readonly object lockObj = new object();

		/// <summary>
		/// Weak entries do not keep resources alive; once a resource is collected, its entry is
		/// pruned and a later request loads it again.
		/// </summary>
		private static readonly List<WeakReference<bbResource_ths>> resources =
			new List<WeakReference<bbResource_ths>>();

		static bbResource_ths()
		{
			secretPass = Guid.NewGuid().ToString();
		}

		public override string ToString()
		{
			return $"Resource source={Source}, sourceID={SourceID}, Class={GetType()}";
		}

		/// <summary>
		/// Defaults until Register sets them from the factory.
		/// </summary>
		private enSource Source = enSource.data;
		private string SourceID = "sys:unknown";
		private string errorMessage = string.Empty;


		/// <summary>
		/// Subclasses need a public constructor taking this single string, because the factories
		/// create them with Activator.CreateInstance(typeof(T), pass).
		/// </summary>
		public bbResource_ths(string pass)
		{
			if (pass != secretPass)
			{
				throw new Exception(
					"bbResource_ths : Invalid constructor call. Use static factory methods like FromFile, FromData, etc.");
			}
		}

		/// <summary>
		/// Callers hold lockObj. The index only advances past live entries, because removing an
		/// entry shifts the next one into the same slot.
		/// </summary>
		private static void ClearInvalidReferences()
		{
			int i = 0;
			while (i < resources.Count)
			{
				var weakRef = resources[i];
				if (weakRef.TryGetTarget(out _))
				{
					i++;
					continue;
				}

				resources.Remove(weakRef);
			}
		}

		private static bbResource_ths FindExistingFileResource(string filename)
		{
			lock (lockObj)
			{
				ClearInvalidReferences();

				// Uses the same normalization FromFile applies when registering, so the comparison
				// ignores case on the full path.
				filename = filename.Trim().ToLowerInvariant();
				foreach (var weakRef in resources)
				{
					if (weakRef.TryGetTarget(out var resource))
					{
						if (resource.Source == enSource.file && resource.SourceID == filename)
						{
							return resource;
						}
					}
				}

				return null;
			}
		}

		private static bbResource_ths FindExistingEmbeddedResource(string searchParttern)
		{
			lock (lockObj)
			{
				ClearInvalidReferences();

				searchParttern = searchParttern.Trim().ToLowerInvariant();
				foreach (var weakRef in resources)
				{
					if (weakRef.TryGetTarget(out var resource))
					{
						// Suffix match against stored patterns: with "images.logo.png" registered,
						// a request for "logo.png" returns that resource.
						if (resource.Source == enSource.embedded && resource.SourceID.EndsWith(searchParttern))
						{
							return resource;
						}
					}
				}

				return null;
			}
		}

		private static bbResource_ths FindExistingDataResource(string sourceID)
		{
			lock (lockObj)
			{
				ClearInvalidReferences();

				foreach (var weakRef in resources)
				{
					if (weakRef.TryGetTarget(out var resource))
					{
						if (resource.Source == enSource.data && resource.SourceID == sourceID)
						{
							return resource;
						}
					}
				}

				return null;
			}
		}

		private static bbResource_ths FindExistingCustomResource(string sourceID)
		{
			lock (lockObj)
			{
				ClearInvalidReferences();

				foreach (var weakRef in resources)
				{
					if (weakRef.TryGetTarget(out var resource))
					{
						if (resource.Source == enSource.custom && resource.SourceID == sourceID)
						{
							return resource;
						}
					}
				}

				return null;
			}
		}

		private static bbResource_ths FindExistingWebResource(string url)
		{
			lock (lockObj)
			{
				ClearInvalidReferences();

				url = url.Trim().ToLowerInvariant();
				foreach (var weakRef in resources)
				{
					if (weakRef.TryGetTarget(out var resource))
					{
						if (resource.Source == enSource.web && resource.SourceID == url)
						{
							return resource;
						}
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Scans assemblies in bbApp.Assemblies order and returns the first manifest name whose
		/// lowercase form ends with the lowercased pattern; if nothing matches, it throws.
		/// </summary>
		public static bbResource_EmbeddedInfo FindEmbeddedResource(string searchPattern)
		{
			lock (lockObj)
			{
				searchPattern = searchPattern.Trim().ToLowerInvariant();
				foreach (var assembly in bbApp.Assemblies.GetItems())
				{
					foreach (var resourceName in assembly.GetManifestResourceNames())
					{
						if (resourceName.ToLowerInvariant().EndsWith(searchPattern))
						{
							return new bbResource_EmbeddedInfo(assembly, resourceName);
						}
					}
				}

				throw new Exception("Embedded resource not found for pattern : " + searchPattern);
			}
		}

		public static int ResourcesCount
		{
			get
			{
				lock (lockObj)
				{
					ClearInvalidReferences();
					return resources.Count;
				}
			}
		}

		private void Register(enSource source, string sourceID, object context)
		{
			lock (lockObj)
			{
				Source = source;
				SourceID = sourceID;
				// Entries are only ever added here; removal happens in ClearInvalidReferences.
				resources.Add(new WeakReference<bbResource_ths>(this));
			}
		}

		private void SetLoaded(byte[] data, object context)
		{
			lock (lockObj)
			{
				try
				{
					// If CreateResource throws, the resource goes to Error with that message
					// instead of passing the exception on.
					CreateResource(data, context);
					State = bbResourceState.Loaded;
				}
				catch (Exception ex)
				{
					State = bbResourceState.Error;
					ErrorMessage = ex.Message;
				}
			}

			// Signalled outside the lock; the task exists only if someone called WaitForLoadAsync
			// while the load was pending.
			_loadTcs?.TrySetResult(true);
		}

		private void SetError(string error)
		{
			lock (lockObj)
			{
				State = bbResourceState.Error;
				ErrorMessage = error;
			}

			_loadTcs?.TrySetException(new Exception(error));
		}

		private TaskCompletionSource<bool> _loadTcs;
		private bbResourceState state = bbResourceState.Pending;

		protected abstract void CreateResource(byte[] data, object context);
		protected abstract void DestroyResource();

		public static T FromFile<T>(string filename, object context = null) where T : bbResource_ths
		{
			lock (lockObj)
			{
				// Relative names resolve against the current directory, so different spellings of
				// one file share an entry.
				filename = Path.GetFullPath(filename);

				// Monitor locks are reentrant, so the Find call takes lockObj again without
				// blocking. An entry of another subclass with the same ID fails the cast, and a
				// new instance is made.
				var existing = FindExistingFileResource(filename) as T;

				if (existing != null)
				{
					return existing;
				}

				var newRes = Activator.CreateInstance(typeof(T), secretPass) as T;

				if (newRes == null)
				{
					throw new InvalidOperationException("Unable to create instance of " + typeof(T).Name);
				}

				newRes.Register(enSource.file, filename.Trim().ToLowerInvariant(), context);


				// The instance is returned while still Pending; the read finishes later through
				// SetLoaded or SetError.
				_ = Task.Run(async () =>
				{
					try
					{
						var data = await File.ReadAllBytesAsync(filename);
						newRes.SetLoaded(data, context);
					}
					catch (Exception ex)
					{
						newRes.SetError(ex.Message);
					}
				});

				return newRes;
			}
		}

		public static T FromEmbeddedResource<T>(string searchPattern, object context = null) where T : bbResource_ths
		{
			lock (lockObj)
			{
				var existing = FindExistingEmbeddedResource(searchPattern) as T;

				if (existing != null)
				{
					return existing;
				}

				var found = FindEmbeddedResource(searchPattern);

				// Embedded bytes are read under the lock, so the returned resource is already
				// Loaded or Error.
				var data = found.GetBytes();

				var newRes = Activator.CreateInstance(typeof(T), secretPass) as T;

				if (newRes == null)
				{
					throw new InvalidOperationException("Unable to create instance of " + typeof(T).Name);
				}

				newRes.Register(enSource.embedded, searchPattern.Trim().ToLowerInvariant(), context);
				newRes.SetLoaded(data, context);

				return newRes;
			}
		}

		public static T FromData<T>(byte[] data, string sourceID = null, object context = null)
			where T : bbResource_ths
		{
			lock (lockObj)
			{
				// Without an ID, each non-null call gets a new GUID and so its own resource, while
				// all null-data calls share the fixed ID and so one instance.
				if (sourceID == null)
				{
					if (data == null)
					{
						sourceID = "sys-data=null";
					}
					else
					{
						sourceID = Guid.NewGuid().ToString();
					}
				}

				var existing = FindExistingDataResource(sourceID) as T;

				if (existing != null)
				{
					return existing;
				}

				var newRes = Activator.CreateInstance(typeof(T), secretPass) as T;

				if (newRes == null)
				{
					throw new InvalidOperationException("Unable to create instance of " + typeof(T).Name);
				}

				newRes.Register(enSource.data, sourceID, context);
				newRes.SetLoaded(data, context);

				return newRes;
			}
		}

		public static T FromCustomSource<T>(string sourceID, object context = null) where T : bbResource_ths
		{
			lock (lockObj)
			{
				var existing = FindExistingCustomResource(sourceID) as T;

				if (existing != null)
				{
					return existing;
				}

				var newRes = Activator.CreateInstance(typeof(T), secretPass) as T;

				if (newRes == null)
				{
					throw new InvalidOperationException("Unable to create instance of " + typeof(T).Name);
				}

				newRes.Register(enSource.custom, sourceID, context);
				// No bytes are passed; the subclass's CreateResource receives null plus the
				// context.
				newRes.SetLoaded(null, context);

				return newRes;
			}
		}

		public static T FromWeb<T>(string url, object context = null) where T : bbResource_ths
		{
			lock (lockObj)
			{
				// Web URLs are not made absolute; they are only trimmed and lowercased inside the
				// lookup.
				var existing = FindExistingWebResource(url) as T;

				if (existing != null)
				{
					return existing;
				}

				var newRes = Activator.CreateInstance(typeof(T), secretPass) as T;

				if (newRes == null)
				{
					throw new InvalidOperationException("Unable to create instance of " + typeof(T).Name);
				}

				// Stored trimmed and lower-cased, the form FindExistingWebResource compares against.
				newRes.Register(enSource.web, url.Trim().ToLowerInvariant(), context);

				_ = Task.Run(async () =>
				{
					try
					{
						var data = await bbHttpSharedClient.DownloadBytesAsync(url);
						newRes.SetLoaded(data, context);
					}
					catch (Exception ex)
					{
						newRes.SetError(ex.Message);
					}
				});

				return newRes;
			}
		}

		public bbResourceState State
		{
			get
			{
				lock (lockObj)
				{
					return state;
				}
			}
			private set
			{
				lock (lockObj)
				{
					state = value;
				}
			}
		}

		public bool IsLoaded => State == bbResourceState.Loaded;

		public string ErrorMessage
		{
			get
			{
				lock (lockObj)
				{
					return errorMessage;
				}
			}
			private set
			{
				lock (lockObj)
				{
					errorMessage = value;
				}
			}
		}

		/// <summary>
		/// Lazily creates one completion source shared by all waiters; continuations run
		/// asynchronously, so SetLoaded's caller does not run them inline.
		/// </summary>
		public Task WaitForLoadAsync()
		{
			lock (lockObj)
			{
				// Loads that have already finished return a completed or faulted task without
				// creating the completion source.
				if (state == bbResourceState.Loaded) return Task.CompletedTask;
				if (state == bbResourceState.Error) return Task.FromException(new Exception(errorMessage));

				if (_loadTcs == null)
				{
					_loadTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
				}

				return _loadTcs.Task;
			}
		}

		/// <summary>
		/// Runs the callback on the calling thread when already loaded, otherwise on a pool thread
		/// after the wait; exceptions from the wait or the callback are swallowed.
		/// </summary>
		public void OnLoaded(Action callback)
		{
			if (IsLoaded)
			{
				callback();
				return;
			}

			_ = Task.Run(async () =>
			{
				try
				{
					await WaitForLoadAsync();
					callback();
				}
				catch
				{
					// ignored
				}
			});
		}

		/// <summary>
		/// Runs when the garbage collector finalizes the object, letting the subclass release its
		/// data.
		/// </summary>
		~bbResource_ths()
		{
			DestroyResource();
		}
	}
}
