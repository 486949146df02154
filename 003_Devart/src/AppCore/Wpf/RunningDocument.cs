/*
 * Pairs an open document with a mutable list of lock holders, which starts empty and is exposed as
 * a public field.
 */
using System.Collections.Generic;

using Devart.AppCore.Contracts;


namespace Devart.AppCore.Wpf {
    internal sealed class RunningDocument {        
        public IDocument Document;
        public List<IDocumentLockHolder> Locks;

        public RunningDocument(IDocument document) {
            this.Document = document;
            this.Locks = new List<IDocumentLockHolder>();
        }
    }
}
