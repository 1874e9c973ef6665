/*
 * A do-nothing symbols draw order view: it has no content, reports draw order 0 for every symbol,
 * returns objects from the ownership calls untouched, and its Dispose does nothing.
 */
using System;
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public class EmptySymbolsDrawOrderView : ISymbolsDrawOrderView
    {
        public ContainerNode Content => null;

        /// <summary>
        /// Stays false even after Dispose.
        /// </summary>
        public bool IsDisposed => false;
        
        public int GetDrawOrder(string symbol)
        {
            return 0;
        }

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            // The object is not tracked, so this view never disposes it.
            return obj;
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return obj;
        }

        public void Dispose()
        {
        }
    }
}
