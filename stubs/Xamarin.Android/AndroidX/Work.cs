// Stand-in for AndroidX.Work (WorkManager) of Xamarin.Android: enqueued one-time work runs its Worker in this process after the initial delay (at once when it is negative, as WorkManager does); tags cancel pending work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Java.Util.Concurrent;

namespace AndroidX.Work
{
    public sealed class Data : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values;

        private Data(Dictionary<string, object> values)
        {
            _values = values;
        }

        public IDictionary<string, object> KeyValueMap => new Dictionary<string, object>(_values);

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;

        public sealed class Builder : Java.Lang.Object
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public Builder PutString(string key, string value)
            {
                _values[key] = value;
                return this;
            }

            public Data Build() => new Data(new Dictionary<string, object>(_values));
        }
    }

    public sealed class WorkerParameters : Java.Lang.Object
    {
        internal WorkerParameters(Guid id, Data inputData, IEnumerable<string> tags)
        {
            Id = id;
            InputData = inputData;
            Tags = tags.ToList();
        }

        public Guid Id { get; }
        public Data InputData { get; }
        public ICollection<string> Tags { get; }
    }

    public abstract class ListenableWorker : Java.Lang.Object
    {
        private readonly WorkerParameters _parameters;

        protected ListenableWorker(Context appContext, WorkerParameters workerParams)
        {
            ApplicationContext = appContext;
            _parameters = workerParams;
        }

        public Context ApplicationContext { get; }
        public Data InputData => _parameters.InputData;
        public Guid Id => _parameters.Id;

        public class Result : Java.Lang.Object
        {
            private readonly string _kind;

            private Result(string kind)
            {
                _kind = kind;
            }

            public static Result InvokeSuccess() => new Result("Success");

            public override string ToString() => _kind;
        }
    }

    public abstract class Worker : ListenableWorker
    {
        protected Worker(Context context, WorkerParameters workerParams) : base(context, workerParams)
        {
        }

        public abstract Result DoWork();
    }

    public abstract class WorkRequest : Java.Lang.Object
    {
        internal Guid Id = Guid.NewGuid();
        internal Type WorkerType;
        internal Data InputData;
        internal List<string> Tags;
        internal TimeSpan InitialDelay;
    }

    public sealed class OneTimeWorkRequest : WorkRequest
    {
        public sealed class Builder : Java.Lang.Object
        {
            private readonly OneTimeWorkRequest _request = new OneTimeWorkRequest();

            private Builder(Type workerType)
            {
                _request.WorkerType = workerType;
                _request.InputData = new Data.Builder().Build();
                // Starts with no tags, where AndroidX also adds the worker class's name as a tag.
                _request.Tags = new List<string>();
            }

            public static Builder From<TWorker>() where TWorker : ListenableWorker => new Builder(typeof(TWorker));

            public Builder AddTag(string tag)
            {
                _request.Tags.Add(tag);
                return this;
            }

            public Builder SetInitialDelay(long duration, TimeUnit timeUnit)
            {
                _request.InitialDelay = ToTimeSpan(duration, timeUnit);
                return this;
            }

            public Builder SetInputData(Data inputData)
            {
                _request.InputData = inputData;
                return this;
            }

            /// <summary>
            /// Every call returns the same request with the same Id, where AndroidX gives each
            /// later Build a new Id.
            /// </summary>
            public OneTimeWorkRequest Build() => _request;

            private static TimeSpan ToTimeSpan(long duration, TimeUnit unit)
            {
                switch (unit)
                {
                    case TimeUnit.Nanoseconds: return TimeSpan.FromTicks(duration / 100);
                    case TimeUnit.Microseconds: return TimeSpan.FromTicks(duration * 10);
                    case TimeUnit.Milliseconds: return TimeSpan.FromMilliseconds(duration);
                    case TimeUnit.Seconds: return TimeSpan.FromSeconds(duration);
                    case TimeUnit.Minutes: return TimeSpan.FromMinutes(duration);
                    case TimeUnit.Hours: return TimeSpan.FromHours(duration);
                    default: return TimeSpan.FromDays(duration);
                }
            }
        }
    }

    public class Operation : Java.Lang.Object
    {
    }

    /// <summary>Holds enqueued work until its delay passes, then creates the worker (context, parameters) and runs DoWork.</summary>
    public sealed class WorkManager : Java.Lang.Object
    {
        private readonly Dictionary<Guid, (WorkRequest Request, Timer Timer)> _pending = new Dictionary<Guid, (WorkRequest, Timer)>();

        public static WorkManager Instance { get; } = new WorkManager();

        public Operation Enqueue(WorkRequest request)
        {
            lock (_pending)
            {
                // Pending work lives only in this process's memory and is lost when the process
                // ends, where WorkManager persists it.
                var timer = new Timer(_ => Run(request.Id), null, request.InitialDelay < TimeSpan.Zero ? TimeSpan.Zero : request.InitialDelay, Timeout.InfiniteTimeSpan);
                _pending[request.Id] = (request, timer);
            }

            return new Operation();
        }

        public Operation CancelAllWorkByTag(string tag)
        {
            lock (_pending)
            {
                // Only work whose timer has not fired yet is cancelled; a worker already in DoWork
                // runs to its end, where WorkManager also stops running work.
                foreach (var entry in _pending.Values.Where(e => e.Request.Tags.Contains(tag)).ToList())
                {
                    entry.Timer.Dispose();
                    _pending.Remove(entry.Request.Id);
                }
            }

            return new Operation();
        }

        private void Run(Guid id)
        {
            WorkRequest request;
            lock (_pending)
            {
                if (!_pending.TryGetValue(id, out var entry))
                {
                    return;
                }

                entry.Timer.Dispose();
                _pending.Remove(id);
                request = entry.Request;
            }

            var parameters = new WorkerParameters(request.Id, request.InputData, request.Tags);
            var worker = (Worker)Activator.CreateInstance(request.WorkerType, Android.App.Application.Context, parameters);
            // The returned Result is dropped, so no retry or failure state is kept.
            worker.DoWork();
        }
    }
}
