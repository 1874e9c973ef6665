// Plain stand-in for the PC/SC smart-card library (PCSC): the system has no smart-card reader.
using System;

namespace PCSC
{
    public enum SCardScope { User = 0, Terminal = 1, System = 2 }

    public enum SCardShareMode { Exclusive = 1, Shared = 2, Direct = 3 }

    [Flags]
    public enum SCardProtocol { Unset = 0, T0 = 1, T1 = 2, Any = T0 | T1, Raw = 0x10000 }

    public enum SCardReaderDisposition { Leave = 0, Reset = 1, Unpower = 2, Eject = 3 }

    public enum SCardAttribute { AtrString = 0x90303 }

    /// <summary>Reader states as PC/SC reports them (SCARD_STATE_*).</summary>
    [Flags]
    public enum SCRState
    {
        Unaware = 0, Ignore = 0x1, Changed = 0x2, Unknown = 0x4, Unavailable = 0x8, Empty = 0x10, Present = 0x20,
        AtrMatch = 0x40, Exclusive = 0x80, InUse = 0x100, Mute = 0x200, Unpowered = 0x400
    }

    public enum SCardError : uint
    {
        Success = 0,
        UnknownReader = 0x80100009,
        ProtocolMismatch = 0x8010000F,
        NoService = 0x8010001D,
        NoReadersAvailable = 0x8010002E
    }

    public class SCardReaderState
    {
        public string ReaderName { get; set; }
        public SCRState CurrentState { get; set; }
        public SCRState EventState { get; set; }
    }

    public interface ISCardReader : IDisposable
    {
        SCardProtocol ActiveProtocol { get; }
        byte[] Transmit(byte[] command);
        byte[] GetAttrib(SCardAttribute attribute);
        void Reconnect(SCardShareMode mode, SCardProtocol protocol, SCardReaderDisposition disposition);
    }

    public interface ISCardContext : IDisposable
    {
        string[] GetReaders();
        SCardReaderState GetReaderStatus(string readerName);
        ISCardReader Connect(string readerName, SCardShareMode mode, SCardProtocol protocol);
    }

    public class ContextFactory
    {
        public static ContextFactory Instance { get; } = new ContextFactory();

        public ISCardContext Establish(SCardScope scope) => new NoReaderContext();

        /// <summary>A context of a system without readers: none is listed, none can be connected.</summary>
        private sealed class NoReaderContext : ISCardContext
        {
            public string[] GetReaders() => Array.Empty<string>();

            public SCardReaderState GetReaderStatus(string readerName)
                => new SCardReaderState { ReaderName = readerName, EventState = SCRState.Unknown | SCRState.Unavailable };

            public ISCardReader Connect(string readerName, SCardShareMode mode, SCardProtocol protocol)
                => throw new Exceptions.PCSCException(SCardError.UnknownReader);

            public void Dispose() { }
        }
    }
}

namespace PCSC.Exceptions
{
    public class PCSCException : Exception
    {
        public SCardError SCardError { get; }
        /// <summary>
        /// The message here is "PC/SC error " followed by the enum name, such as "PC/SC error
        /// UnknownReader". The pcsc-sharp library instead builds the message from
        /// SCardHelper.StringifyError, which gives a readable description of the error code.
        /// </summary>
        public PCSCException(SCardError error) : base("PC/SC error " + error) { SCardError = error; }
        public PCSCException(SCardError error, string message) : base(message) { SCardError = error; }
    }

    public class InvalidProtocolException : PCSCException
    {
        public InvalidProtocolException(SCardError error) : base(error) { }
    }

    public class NoReadersAvailableException : PCSCException
    {
        public NoReadersAvailableException() : base(SCardError.NoReadersAvailable) { }
    }
}

namespace PCSC.Iso7816
{
    /// <summary>ISO 7816-4 command cases (the namespace is imported by the card code).</summary>
    public enum IsoCase { Case1, Case2Short, Case3Short, Case4Short }
}
