/*
 * Wraps one document editor as single-view window content, taking its title, tooltip, icon,
 * modified flag and visual from the editor, its document and its descriptor. The constructor
 * checks every dependency and subscribes to the editor's document. Each document event then raises
 * StateChanged so hosts can re-read those properties. Close asks the editor first and then, unless
 * the save action is Discard, asks the shell to save through the lock holder's window. Dispose
 * removes the subscriptions, disposes the editor and hands the document lock back to the document
 * manager.
 */
using System;
using System.Collections.Generic;
using Devart.AppCore.Contracts;
using Devart.Foundation;


namespace Devart.AppCore.Wpf
{
    internal sealed class SingleViewEditorContent : ISingleViewEditorContent, IDisposable, IServiceProvider
    {
        #region Fields

        IDocumentEditor editor;
        IDocumentEditorInfo editorInfo;
        IDocument document;
        IDocumentManager documents;
        /// <summary>
        /// The edit lock on the document: Dispose returns it to the document manager, and Close
        /// passes its window to the shell when saving.
        /// </summary>
        ILockDocumentEdit lockHolder;
        IShell shell;

        /// <summary>
        /// The editor cast to IServiceProvider, or null when the editor does not implement it;
        /// GetService forwards through this field.
        /// </summary>
        IServiceProvider editorSvp;

        EventHandler stateChanged;

        #endregion

        #region Constructors

        public SingleViewEditorContent(ILockDocumentEdit lockHolder,
            IDocumentEditor editor, IDocumentEditorInfo editorInfo,
            IDocumentManager documents, IShell shell)
        {
            if (lockHolder == null)
                throw new ArgumentNullException("lockHolder");
            if (editor == null)
                throw new ArgumentNullException("editor");
            if(editorInfo == null)
                throw new ArgumentNullException("editorInfo");
            // The document comes from the editor rather than from a parameter, so an editor
            // without a document cannot be wrapped.
            if (editor.Document == null)
                throw new InvalidOperationException("The editor does not refer to a document.");
            if (documents == null)
                throw new ArgumentNullException("documents");
            if (shell == null)
                throw new ArgumentNullException("shell");

            editorSvp = editor as IServiceProvider;

            this.lockHolder = lockHolder;
            this.editor = editor;
            this.editorInfo = editorInfo;
            // Closing prompts about saving unless a caller changes this to Discard or another
            // action.
            this.SaveActionOnClose = SaveAction.Prompt;
            this.documents = documents;
            this.shell = shell;

            // Subscribing here means state events flow from construction until Dispose calls
            // ReleaseDocument.
            AttachDocument(editor.Document);
        }

        #endregion

        #region IDispose

        public void Dispose()
        {
            // Handlers are removed first so the document stops calling back into this instance
            // while the editor is torn down.
            ReleaseDocument();
            // Exceptions from the editor's Dispose are swallowed so that the lock below is still
            // released.
            SafeDispose(editor);
            if (lockHolder != null)
                documents.UnlockDocument(lockHolder);
            lockHolder = null;
            editor = null;
            editorInfo = null;
        }

        #endregion

        #region Document operations

        private void AttachDocument(IDocument document)
        {
            if (document == null)
                throw new ArgumentNullException("document");
            // Only one document is allowed per instance; attaching a second time would register
            // every handler twice.
            if (this.document != null)
                throw new InvalidOperationException("The document is already attached.");

            this.document = document;
            document.DataChanged += document_DataChanged;
            document.NameChanged += document_NameChanged;
            document.MonikerChanged += document_MonikerChanged;
            document.Reloaded += document_Reloaded;
            document.Saved += document_Saved;
        }

        private void ReleaseDocument()
        {
            if (document != null)
            {
                document.DataChanged -= document_DataChanged;
                document.NameChanged -= document_NameChanged;
                document.MonikerChanged -= document_MonikerChanged;
                document.Reloaded -= document_Reloaded;
                document.Saved -= document_Saved;
            }
            // Set to null even when it was already null, so ReleaseDocument can be called more
            // than once.
            document = null;
        }

        #endregion

        #region ISingleViewEditorContent Members

        public IDocumentEditor Editor
        {
            get { return editor; }
        }

        public SaveAction SaveActionOnClose
        {
            get;
            set;
        }

        public string Icon
        {
            get { return editorInfo.Icon; }
        }

        public bool Modified
        {
            // Reads through the editor so the flag follows the editor's current document; after
            // Dispose it reports false.
            get { return (editor != null) ? editor.Document.IsModified : false; }
        }

        public bool Locked
        {
            // This content never reports itself as locked.
            get { return false; }
        }

        public string Title
        {
            get { return document.Name; }
        }

        public string ToolTip
        {
            get { return document.Moniker; }
        }

        public object VisualContent
        {
            get { return editor.VisualContent; }
        }

        #region Close

        // returns boolean value indicating whether should continue closing
        public bool Close()
        {
            // The editor can veto closing first; if it refuses, no save is attempted.
            if (!editor.Close())
                return false;
            // With Discard the document closes unsaved. Any other action, such as the default
            // Prompt, goes through the shell, and a false result from the shell stops the close.
            if (SaveActionOnClose != SaveAction.Discard && shell != null)
            {
                if (!shell.SaveDocument(lockHolder.Window, SaveActionOnClose))
                    return false;
            }
            return true;
        }

        #endregion

        #endregion

        #region attach/detach to editor/document

        private static void SafeDispose(object instance)
        {
            IDisposable d = instance as IDisposable;
            if (d != null)
            {
                try { d.Dispose(); }
                catch { }
            }
        }

        #endregion

        #region state

        public event EventHandler StateChanged
        {
            // Subscribers are added without a lock. The combined delegate is stored only if the
            // field still holds the value that was read; otherwise the loop retries with the newer
            // value, so a concurrent subscription is not lost.
            add
            {
                EventHandler current = stateChanged;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref stateChanged, combined, previous);
                } while (current != previous);
            }
            // Uses the same compare-and-swap loop as add, removing the handler from whichever
            // delegate list is current.
            remove
            {
                EventHandler current = stateChanged;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler removed = (EventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref stateChanged, removed, previous);
                } while (current != previous);
            }
        }

        private void OnStateChanged()
        {
            if (stateChanged != null)
                stateChanged(this, EventArgs.Empty);
        }

        #endregion

        #region document events

        /// <summary>
        /// Every document notification below maps to the same StateChanged event, so listeners
        /// re-read Title, ToolTip and Modified instead of receiving change details.
        /// </summary>
        void document_DataChanged(IDocument document, object changes)
        {
            OnStateChanged();
        }

        void document_MonikerChanged(IDocument document, string oldMoniker, string newMoniker)
        {
            OnStateChanged();
        }

        void document_NameChanged(IDocument document, string oldName, string newName)
        {
            OnStateChanged();
        }

        void document_Reloaded(IDocument document)
        {
            OnStateChanged();
        }

        void document_Saved(IDocument document)
        {
            OnStateChanged();
        }

        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Services come only from the editor; when the editor is not a service provider, every
        /// lookup returns null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (editorSvp != null)
                return editorSvp.GetService(serviceType);
            return null;
        }

        #endregion
    }
}
