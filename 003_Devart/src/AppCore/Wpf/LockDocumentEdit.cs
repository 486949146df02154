/*
 * Holds a document editor together with the window that hosts it, and brings that window forward
 * on request. The editor is given at construction, and the window is assigned once afterwards
 * through the internal setter. Show succeeds only after that assignment; before it, or after
 * Dispose clears both references, Show throws. For multi-view content the editor is made the
 * active view before showing, and unknown content is still shown, with an optional verbose
 * warning.
 */
using Devart.AppCore.Contracts;
using Devart.Foundation;
using System;

namespace Devart.AppCore.Wpf
{
  internal sealed class LockDocumentEdit: ILockDocumentEdit, IDocumentLockHolder, IDisposable
  {
    IDocumentEditor editor;
    IWindow window;
    /// <summary>
    /// Optional; when null, Show skips the warning.
    /// </summary>
    ITracer tracer;

    public LockDocumentEdit(IDocumentEditor editor, ITracer tracer)
    {
      if (editor == null)
        throw new ArgumentNullException("editor");

      this.editor = editor;
      this.tracer = tracer;
    }

    public IDocumentEditor Editor
    {
      get { return editor; }
    }

    public IWindow Window
    {
      get { return window; }

      // Write-once: a second assignment throws, so the lock stays bound to the first window it was
      // given.
      internal set
      {
        if (value == null)
          throw new ArgumentNullException("value");

        if (window != null)
          throw new InvalidOperationException("The window is already defined.");

        window = value;
      }
    }

    public bool QueryClose()
    {
      return true;
    }

    public void Close()
    {
    }

    public void Show()
    {
      if (window == null)
        throw new InvalidOperationException("The window is not defined.");

      if (window.Content == null)
        throw new InvalidOperationException("The window does not have a content.");

      var singleViewContent = window.Content as ISingleViewEditorContent;
      if (singleViewContent != null)
      {
        window.Show();
        return;
      }

      var multiViewContent = window.Content as IMultiViewEditorContent;
      if (multiViewContent != null)
      {
        multiViewContent.ActiveView = editor;
        window.Show();
        return;
      }

      if (tracer != null && tracer.TraceLevel >= TraceLevel.Verbose)
        tracer.Warning("The window content has unknown derivation. The window will be activated, but focusing on the editor is not guaranteed. (EditorType={0}; DocumentType={1}; ContentType={2})",
          editor.EditorID, editor.Document.Type, window.Content.GetType().FullName);

      window.Show();
    }

    public void Dispose()
    {
      editor = null;
      window = null;
    }
  }
}
