// Stand-in for Android.Runtime of Xamarin.Android (JNI handles, JavaCast, attributes, the runtime's exception hook): no JNI behind it.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public static class JNIEnv
    {
        /// <summary>There is no JNI environment here.</summary>
        public static IntPtr Handle => IntPtr.Zero;
    }

    public static class Extensions
    {
        /// <summary>Every object here is a managed one, so the cast is a plain checked cast.</summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            if (instance == null)
            {
                return null;
            }

            return instance as TResult ?? throw new InvalidCastException($"Unable to convert instance of type '{instance.GetType()}' to type '{typeof(TResult)}'.");
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>Raised for an exception that reaches the host unhandled; see RaiseThrowable.</summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>Hands an exception to the UnhandledExceptionRaiser listeners; returns whether one handled it.</summary>
        public static bool RaiseThrowable(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    public static class ResourceIdManager
    {
        /// <summary>Resource ids are the constants compiled into Resource; there is nothing to update.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    /// <summary>The framework's own resource ids; none is used by number here.</summary>
    public sealed partial class Resource
    {
        public sealed class Drawable
        {
        }
    }
}
