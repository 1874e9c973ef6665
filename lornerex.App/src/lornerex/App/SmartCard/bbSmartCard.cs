using PCSC;
using PCSC.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;

namespace lornerex.App.SmartCard
{
    /// <summary>
    /// A card in a PC/SC reader, connected for the life of the object: ISO 7816-4 commands for
    /// selecting and reading files and the tachograph card's hash and signature commands. Every
    /// command whose status word is not 9000 throws.
    /// </summary>
    public class bbSmartCard : IDisposable
    {
        private const int MAX_CHUNK = 0xFF;

        private readonly ISCardContext context;
        private readonly ISCardReader reader;
        private readonly SCardProtocol protocol;

        public string ReaderName { get; }

        public bbSmartCard(string readerName, SCardProtocol protocol)
        {
            ReaderName = readerName;
            this.protocol = protocol;
            context = ContextFactory.Instance.Establish(SCardScope.System);
            try
            {
                reader = context.Connect(readerName, SCardShareMode.Shared, protocol);
            }
            catch
            {
                context.Dispose();
                throw;
            }
        }

        public static string[] GetReaders()
        {
            using var ctx = ContextFactory.Instance.Establish(SCardScope.System);
            return ctx.GetReaders();
        }

        public static SCardReaderState GetReaderStatus(string readerName)
        {
            using var ctx = ContextFactory.Instance.Establish(SCardScope.System);
            return ctx.GetReaderStatus(readerName);
        }

        /// <summary>Sends a command APDU; the response ends with the status word. Data announced with 61xx is fetched.</summary>
        public byte[] Transmit(byte[] command)
        {
            byte[] response = reader.Transmit(command);
            if (response.Length == 2 && response[0] == 0x61)
                response = reader.Transmit(new byte[] { 0x00, 0xC0, 0x00, 0x00, response[1] });
            return response;
        }

        public byte[] GetAttribute(SCardAttribute attribute) => reader.GetAttrib(attribute);

        public void Reconnect(SCardReaderDisposition disposition) => reader.Reconnect(SCardShareMode.Shared, protocol, disposition);

        /// <summary>Sends the command and returns its data; a status word other than 9000 throws.</summary>
        private byte[] Command(byte[] command)
        {
            byte[] response = Transmit(command);
            if (response.Length < 2) throw new PCSCException(SCardError.ProtocolMismatch, "Card response without status word.");
            int sw = (response[^2] << 8) | response[^1];
            if (sw != 0x9000) throw new Exception($"Card command {BitConverter.ToString(command, 0, Math.Min(4, command.Length))} failed: SW {sw:X4}");
            return response[..^2];
        }

        public void SelectAID(byte[] aid)
        {
            var cmd = new List<byte> { 0x00, 0xA4, 0x04, 0x0C, (byte)aid.Length };
            cmd.AddRange(aid);
            Command(cmd.ToArray());
        }

        public void SelectFileID(ushort fileId) => Command(new byte[] { 0x00, 0xA4, 0x02, 0x0C, 0x02, (byte)(fileId >> 8), (byte)fileId });

        /// <summary>Reads length bytes of the selected file from its start into output.</summary>
        public void Read(int length, Stream output)
        {
            int offset = 0;
            while (offset < length)
            {
                int chunk = Math.Min(MAX_CHUNK, length - offset);
                byte[] data = Command(new byte[] { 0x00, 0xB0, (byte)(offset >> 8), (byte)offset, (byte)chunk });
                if (data.Length == 0) break;
                output.Write(data, 0, data.Length);
                offset += data.Length;
            }
        }

        /// <summary>The whole selected file: read in chunks until the card reports its end.</summary>
        public byte[] ReadFile()
        {
            using var ms = new MemoryStream();
            int offset = 0;
            while (true)
            {
                byte[] response = Transmit(new byte[] { 0x00, 0xB0, (byte)(offset >> 8), (byte)offset, MAX_CHUNK });
                int sw = response.Length >= 2 ? (response[^2] << 8) | response[^1] : 0;
                // 6Cxx: fewer bytes are left, read exactly those.
                if ((sw >> 8) == 0x6C)
                    response = Transmit(new byte[] { 0x00, 0xB0, (byte)(offset >> 8), (byte)offset, (byte)sw });
                sw = response.Length >= 2 ? (response[^2] << 8) | response[^1] : 0;
                if (sw != 0x9000 && sw != 0x6282) break;
                int n = response.Length - 2;
                ms.Write(response, 0, n);
                offset += n;
                if (n < MAX_CHUNK || sw == 0x6282) break;
            }
            return ms.ToArray();
        }

        /// <summary>Writes data to the selected file from its start (UPDATE BINARY).</summary>
        public void Write(byte[] data)
        {
            int offset = 0;
            while (offset < data.Length)
            {
                int chunk = Math.Min(MAX_CHUNK, data.Length - offset);
                var cmd = new List<byte> { 0x00, 0xD6, (byte)(offset >> 8), (byte)offset, (byte)chunk };
                cmd.AddRange(new ArraySegment<byte>(data, offset, chunk));
                Command(cmd.ToArray());
                offset += chunk;
            }
        }

        /// <summary>Selects the file and lets the card hash it (PERFORM HASH OF FILE).</summary>
        public void PerformHashOfFile(ushort fileId)
        {
            SelectFileID(fileId);
            Command(new byte[] { 0x80, 0x2A, 0x90, 0x00 });
        }

        /// <summary>Writes the card's signature of the last hash (length bytes) to output.</summary>
        public void ComputeDigitalSignature(Stream output, byte length)
        {
            byte[] signature = Command(new byte[] { 0x00, 0x2A, 0x9E, 0x9A, length });
            output.Write(signature, 0, signature.Length);
        }

        /// <summary>
        /// Length of the card's signature, between min and max: asked with Le 0; a card that answers
        /// 6Cxx tells the length in xx.
        /// </summary>
        public byte ComputeDigitalSignature_DetectLength(int min, int max)
        {
            byte[] response = Transmit(new byte[] { 0x00, 0x2A, 0x9E, 0x9A, 0x00 });
            int sw = response.Length >= 2 ? (response[^2] << 8) | response[^1] : 0;
            int length = (sw >> 8) == 0x6C ? sw & 0xFF : sw == 0x9000 ? response.Length - 2 : 0;
            if (length < min || length > max) throw new Exception($"Card signature length {length} outside {min}..{max}");
            return (byte)length;
        }

        public void Dispose()
        {
            reader?.Dispose();
            context?.Dispose();
        }
    }

    public static class bbSmartCard_Extensions
    {
        /// <summary>True when the reader's event state has the flag.</summary>
        public static bool IsEvent(this SCardReaderState state, SCRState flag) => state != null && (state.EventState & flag) == flag;
    }
}
