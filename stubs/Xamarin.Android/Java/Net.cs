// Stand-in for the Xamarin.Android binding of java.net.URL: opens file: URLs; there is no network, so any other URL fails with IOException.
using System;
using System.IO;

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        private readonly Uri _uri;

        /// <summary>
        /// Any absolute URI is accepted here, while Java's URL throws MalformedURLException for a
        /// protocol it has no handler for.
        /// </summary>
        public URL(string spec)
        {
            if (!Uri.TryCreate(spec, UriKind.Absolute, out _uri))
            {
                throw new MalformedURLException(spec);
            }
        }

        public URLConnection OpenConnection() => new URLConnection(_uri);

        public override string ToString() => _uri.ToString();
    }

    public class URLConnection : Java.Lang.Object
    {
        private readonly Uri _uri;
        private Stream _stream;

        internal URLConnection(Uri uri)
        {
            _uri = uri;
        }

        public Stream InputStream
        {
            get
            {
                if (!_uri.IsFile)
                {
                    throw new Java.IO.IOException("No network: cannot connect to " + _uri);
                }

                return _stream ??= File.OpenRead(_uri.LocalPath);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream?.Dispose();
            }
        }
    }

    public class MalformedURLException : Java.IO.IOException
    {
        public MalformedURLException(string message) : base(message)
        {
        }
    }
}
