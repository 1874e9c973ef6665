namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    public static class DbrTypes
    {
        /// <summary>
        /// The download command the unit runs against its tachograph once the company card has
        /// authenticated it: the download selection (덷.DownloadSelection) in the form the VU
        /// download block records it.
        /// </summary>
        public class FinalCommand
        {
            private readonly global::덷.DownloadSelection selection;

            internal FinalCommand(global::덷.DownloadSelection selection)
            {
                this.selection = selection;
            }

            public byte[] ToBytes() => selection.ToBytes();
            public byte[] GetBytes() => ToBytes();

            public override string ToString() => selection.ToString();
        }
    }
}
