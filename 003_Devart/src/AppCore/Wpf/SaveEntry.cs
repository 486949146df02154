/*
 * Bundles what one save step works on: the window, its editor and document, the lock holder, the
 * save action with extra parameters, and whether to close afterwards.
 */
using System.Collections.Generic;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
    internal sealed class SaveEntry
    {
        public IWindow Window;
        public IDocumentEditor Editor;
        public IDocument Document;
        public IDocumentLockHolder LockHolder;
        public SaveAction SaveAction;
        public Dictionary<string, object> SaveParams;
        public bool Close;
    }
}
