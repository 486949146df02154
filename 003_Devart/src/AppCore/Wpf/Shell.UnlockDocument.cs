using System.Collections.Generic;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
    internal sealed partial class Shell
    {
        /// <summary>
        /// Releases every lock the document manager holds on the document; the last one disposes it.
        /// </summary>
        private void UnlockDocument(IDocument document)
        {
            IDocumentManager documentManager = this.uiCore.Documents;
            IList<IDocumentLockHolder> lockHolders = documentManager.GetDocumentLocks(document);
            if (lockHolders == null)
                return;

            foreach (IDocumentLockHolder lockHolder in lockHolders)
                documentManager.UnlockDocument(lockHolder);
        }
    }
}
