// Stand-in for the Monosyne game engine: small helpers (maths, disposables, resize modes, zip storage, downloads).
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Monosyne.Storage;
using FileAccess = Monosyne.Storage.FileAccess;
using FileMode = Monosyne.Storage.FileMode;
using SearchOption = Monosyne.Storage.SearchOption;
using Monosyne.Zip;

namespace Monosyne.Utils
{
    public static class MathHelper
    {
        public static readonly Func<float, float, float, float> LinearFloatInterpolationDelegate = LinearInterpolation;

        public static readonly Func<int, int, float, int> LinearIntInterpolationDelegate = LinearInterpolation;

        public static readonly Func<long, long, float, long> LinearLongInterpolationDelegate = LinearInterpolation;


        public static float LinearInterpolation(float from, float to, float amount) => from + (to - from) * amount;

        public static int LinearInterpolation(int from, int to, float amount) => (int) MathF.Round(from + (to - from) * amount);

        public static long LinearInterpolation(long from, long to, float amount) => (long) global::System.Math.Round(from + (to - from) * (double) amount);

        public static float Clamp(float value, float min, float max) => MathF.Max(min, MathF.Min(max, value));

        public static int Clamp(int value, int min, int max) => global::System.Math.Max(min, global::System.Math.Min(max, value));

        public static int Round(float value) => (int) MathF.Round(value);

        public static float ToDegrees(float radians) => (float) (radians * 180 / MathF.PI);

        public static float ToRadians(float degrees) => (float) (degrees * MathF.PI / 180);
    }


    /// <summary>Runs the given action when disposed, once.</summary>
    public sealed class DisposableSource : IDisposable
    {
        private Action _dispose;


        public DisposableSource(Action dispose)
        {
            _dispose = dispose;
        }


        public void Dispose()
        {
            Action dispose = _dispose;
            _dispose = null;
            dispose?.Invoke();
        }
    }


    public static class EmptyArray<T>
    {
        public static readonly T[] Value = new T[0];

        public static readonly T[] Instance = Value;
    }


    /// <summary>A storage over the entries of a zip archive.</summary>
    public class ZipStorage : IFileStorage
    {
        private readonly ZipArchive _archive;


        public ZipStorage(ZipArchive archive, string rootDirectory = "")
        {
            _archive = archive;
            RootDirectory = rootDirectory;
        }


        public string RootDirectory { get; set; }

        public Stream OpenStream(string name) => _archive?.OpenStream(name);

        public Stream OpenStream(string name, FileAccess fileAccess, FileMode fileMode) => fileAccess == FileAccess.Read ? OpenStream(name) : throw new NotSupportedException();

        public bool StreamExists(string name) => _archive != null && _archive.StreamExists(name);

        public string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        public string GetFileName(string path) => Path.GetFileName(path);

        public string CombinePath(string path1, string path2) => Path.Combine(path1, path2);

        public StorageEntry[] GetEntries() => GetEntries(SearchOption.TopDirectoryOnly);

        /// <summary>The archive's folders and files below <see cref="RootDirectory"/>, by their path in the archive.</summary>
        public StorageEntry[] GetEntries(SearchOption option)
        {
            if (_archive == null)
            {
                return new StorageEntry[0];
            }

            string root = string.IsNullOrEmpty(RootDirectory) ? string.Empty : RootDirectory.Replace('\\', '/').TrimEnd('/') + "/";
            var entries = new Dictionary<string, StorageEntry>();
            foreach (string name in _archive.EntryNames.Where(n => n.StartsWith(root) && n.Length > root.Length))
            {
                string[] parts = name.Substring(root.Length).TrimEnd('/').Split('/');
                int depth = option == SearchOption.AllDirectories ? parts.Length : 1;
                for (int i = 0; i < depth; i++)
                {
                    bool isFile = i == parts.Length - 1 && !name.EndsWith("/");
                    string path = root + string.Join("/", parts.Take(i + 1));
                    entries[path] = new StorageEntry(isFile ? StorageEntry.EntryType.File : StorageEntry.EntryType.Directory, path);
                }
            }

            return entries.Values.ToArray();
        }

        public void DeleteFile(string name) => throw new NotSupportedException();

        public void CreateDirectory(string name) => throw new NotSupportedException();

        public void DeleteDirectory(string name) => throw new NotSupportedException();

        public IFileStorage CreateSubStorage(string directory) => new ZipStorage(_archive, Path.Combine(RootDirectory, directory));

        public void Dispose() => _archive?.Dispose();
    }


    public enum ResizeMode
    {
        None,
        KeepHeightRelation,
        ForceFit,
        Auto,
        FillContainer,
        Expand,
        Fit,
        Fill,
        Zero,
        Stretch,
        ResizeToFillViewport,
        Item,
        Fixed,
        Customized,
        Propagate,
        Add,
        LimitMax,
        CountPerElement,
        MatchParent,
        CenterOnParent,
        SmallChildOnBig,
        ToContent,
        FitParent,
        FitToParent,
        NONE,
        HugContent,
        Max,
        Static,
        FullResize,
        Fix,
        Percent,
        Unlimited,
        Grow,
        KeepInside,
        ResizeToContent,
        ResizeToParent,
        FixedSize,
        AutoSize,
        FILL,
        StretchToFit,
        KeepSize,
        HasContent,
        Manual
    }

}


namespace Monosyne.Utils.Tweeners
{
    /// <summary>Easing functions on the unit interval (t in 0..1 to 0..1), and Penner-style ones (t, start, change).</summary>
    public static class Linear
    {
        public static readonly Func<float, float> LinearOnUnitIntervalDelegate = LinearOnUnitInterval;

        public static float LinearOnUnitInterval(float t) => t;
    }


    public static class Quad
    {
        public static readonly Func<float, float> EaseInOnUnitIntervalDelegate = EaseInOnUnitInterval;

        public static readonly Func<float, float> EaseOutOnUnitIntervalDelegate = EaseOutOnUnitInterval;

        public static float EaseInOnUnitInterval(float t) => t * t;

        public static float EaseOutOnUnitInterval(float t) => t * (2 - t);

        public static float EaseInOutOnUnitInterval(float t) => t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
    }


    public static class Cubic
    {
        public static readonly Func<float, float> EaseInOnUnitIntervalDelegate = EaseInOnUnitInterval;

        public static float EaseInOnUnitInterval(float t) => t * t * t;

        public static float EaseIn(float t, float start, float change) => start + change * EaseInOnUnitInterval(t);
    }


    public static class Sine
    {
        public static float EaseOut(float t, float start, float change) => start + change * (float) MathF.Sin(t * MathF.PI / 2);
    }


    public static class Elastic
    {
        public static float EaseOutOnUnitInterval(float t, float period = 0.3f)
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }

            return (float) (MathF.Pow(2, -10 * t) * MathF.Sin((t - period / 4) * (2 * MathF.PI) / period) + 1);
        }


        public static float EaseInOnUnitInterval(float t, float period = 0.3f) => 1 - EaseOutOnUnitInterval(1 - t, period);
    }


    public static class Back
    {
        private const float Overshoot = 1.70158f;


        public static float EaseOut(float t, float start, float change)
        {
            t -= 1;
            return start + change * (t * t * ((Overshoot + 1) * t + Overshoot) + 1);
        }


        public static float EaseInOut(float t, float start, float change)
        {
            float s = Overshoot * 1.525f;
            t *= 2;
            if (t < 1)
            {
                return start + change / 2 * (t * t * ((s + 1) * t - s));
            }

            t -= 2;
            return start + change / 2 * (t * t * ((s + 1) * t + s) + 2);
        }
    }


    public static class Circ
    {
        public static float EaseIn(float t, float start, float change) => start - change * ((float) MathF.Sqrt(1 - t * t) - 1);

        public static float EaseOut(float t, float start, float change)
        {
            t -= 1;
            return start + change * (float) MathF.Sqrt(1 - t * t);
        }
    }


    public enum BoundsCalculateOption
    {
        Default,
        SizeAsRectangle
    }
}


namespace Monosyne.Utils
{
    /// <summary>Builds easing functions on the unit interval (the engine's TweenersBulder.Quint, TweenersBulder.Cubic).</summary>
    public static class TweenersBulder
    {
        /// <summary>Builds easing functions on the unit interval.</summary>
        public static class Quint
        {
            /// <summary>t^5 ease-in; <paramref name="weight"/> blends it with linear (1 = pure quint).</summary>
            public static Func<float, float> BuildEaseInOnUnitInterval(float weight = 1f) => t => weight * t * t * t * t * t + (1 - weight) * t;
        }


        public static class Cubic
        {
            /// <summary>
            /// A cubic Bezier easing from (0,0) to (1,1) with control points (timeP1, valueP1) and
            /// (timeP2, valueP2); the time is solved for by bisection.
            /// </summary>
            public static Func<float, float> BuildBezierOnUnitInterval(float timeP1, float timeP2, float valueP1, float valueP2)
            {
                return t =>
                {
                    float low = 0, high = 1, s = t;
                    for (int i = 0; i < 20; i++)
                    {
                        s = (low + high) / 2;
                        if (Bezier(s, timeP1, timeP2) < t)
                        {
                            low = s;
                        }
                        else
                        {
                            high = s;
                        }
                    }

                    return Bezier(s, valueP1, valueP2);
                };
            }


            private static float Bezier(float s, float p1, float p2)
            {
                float u = 1 - s;
                return 3 * u * u * s * p1 + 3 * u * s * s * p2 + s * s * s;
            }
        }
    }
}
