/*
 * A disposable scroll item filled by SetData; the tag defaults to 0.
 */
using System;
using Monosyne.MVC;

namespace BB.UI.ModelView
{
    public interface IDataView<in TDataType> : IScrollItem, IDisposable
    {
        void SetData(TDataType model, int tag = 0);
    }
}
