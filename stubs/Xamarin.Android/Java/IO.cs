// Stand-in for the Xamarin.Android binding of java.io (IOException, File, RandomAccessFile) over System.IO.
using System.IO;

namespace Java.IO
{
    public class IOException : Java.Lang.Throwable
    {
        public IOException()
        {
        }

        public IOException(string message) : base(message)
        {
        }

        public IOException(string message, System.Exception cause) : base(message, cause)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
    }

    /// <summary>Reads a file line by line; only the read mode "r" is supported.</summary>
    public class RandomAccessFile : Java.Lang.Object
    {
        private readonly StreamReader _reader;

        public RandomAccessFile(string name, string mode)
        {
            try
            {
                // The mode is never checked, and a missing file raises IOException itself, not
                // Java's FileNotFoundException.
                _reader = new StreamReader(new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message, e);
            }
        }

        public string ReadLine() => _reader.ReadLine();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _reader.Dispose();
            }
        }
    }
}
