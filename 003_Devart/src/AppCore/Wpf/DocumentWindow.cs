/*
 * Wraps docking-library panes as application windows. WindowBase builds its DockContent in the
 * constructor through the subclass factory CreateDockContent and tags the pane with the wrapper.
 * After SetContent, it copies the content's title into the pane each time the content raises
 * StateChanged. DocumentWindow adds tab text, icon, modified flag and tooltip for document panes,
 * while ToolWindow fills its pane from a ToolWindowInfo and takes tab text from the content.
 * ToolWindowDockContent keeps a toolbar until its template supplies a placeholder, and saves only
 * its ID.
 */
using System;
using System.Linq;
using System.Text;
using Devart.Foundation;
using Devart.Wpf.Docking;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using Devart.AppCore.Contracts;

namespace Devart.AppCore.Wpf
{
  internal abstract class WindowBase : IWindow, IDisposable
  {
    private IStringResourceManager sr;
    private ITracer tracer;
    private IWindowContent content;
    private DockContent dockContent;
    private DockControl dockControl;

    /// <summary>
    /// Called from the base constructor, before any subclass constructor body runs, so
    /// implementations must not rely on subclass fields; ToolWindow reads its info only after this
    /// returns.
    /// </summary>
    protected abstract DockContent CreateDockContent();

    protected WindowBase(DockControl dockControl, IServiceProvider serviceProvider)
    {
      sr = serviceProvider.GetService<IStringResourceManager>(true);
      tracer = serviceProvider.GetService<ITracer>();
      this.dockControl = dockControl;
      dockContent = CreateDockContent();
      // The Tag back-reference lets code that holds only the DockContent find its wrapper.
      dockContent.Tag = this;
    }

    public IWindowContent Content
    {
      get
      {
        return content;
      }
    }

    public void Show()
    {
      dockContent.Show(dockControl);
    }

    public bool Close()
    {
      // We shouldn't dispose DockContent since we call Show after Close
      // DockContent instance is returned from disposed DocksLayoutManager and create new service window 
      // So we shouldn't close DockContent
      return dockContent.PerformClose();
    }

    /// <summary>
    /// StateChanged is unhooked before the content is disposed, so no callback reaches a wrapper
    /// whose fields are cleared. Errors from the content's Dispose are swallowed so the pane
    /// references below are still released.
    /// </summary>
    public virtual void Dispose()
    {
      if (content != null)
      {
        content.StateChanged -= content_StateChanged;
        var disposableContent = content as IDisposable;
        if (disposableContent != null)
        {
          try
          {
            disposableContent.Dispose();
          }
          catch
          {
          }
        }
        else if (tracer != null && tracer.TraceLevel >= TraceLevel.Warning)
          tracer.Warning("The window content of type '{0}' doesn't implement IDisposable.", content.GetType().FullName);
        content = null;
      }
      dockContent.Icon = null;
      dockContent = null;
      dockControl = null;
    }

    internal DockContent DockContent
    {
      get
      {
        return dockContent;
      }
    }

    protected DockControl DockControl
    {
      get
      {
        return dockControl;
      }
    }

    /// <summary>
    /// The content's visual goes into the pane and the title is pushed once right away, because
    /// StateChanged only reports later changes.
    /// </summary>
    internal void SetContent(IWindowContent content)
    {
      this.content = content;
      dockContent.Content = content.VisualContent;
      content.StateChanged += new EventHandler(content_StateChanged);
      OnContentStateChanged(content, dockContent);
    }

    internal void SetErrorContent(string errorMessage)
    {
      var textBlock = new TextBlock();
      textBlock.TextWrapping = TextWrapping.Wrap;
      textBlock.Text = errorMessage;
      textBlock.Foreground = new SolidColorBrush(Colors.Red);
      dockContent.Content = textBlock;
    }

    /// <summary>
    /// Falls back to the raw key, or to an empty string for null, when no string resource manager
    /// was resolved.
    /// </summary>
    protected string GetLocalizedString(string str)
    {
      if (this.sr == null)
        return str ?? string.Empty;
      return this.sr.GetString(str);
    }

    protected virtual void OnContentStateChanged(IWindowContent content, DockContent dockContent)
    {
      dockContent.Title = GetLocalizedString(content.Title);
    }

    private void content_StateChanged(object sender, EventArgs e)
    {
      OnContentStateChanged(content, dockContent);
    }
  }

  internal sealed class DocumentWindow : WindowBase
  {
    internal DocumentWindow(DockControl dockControl, IServiceProvider serviceProvider)
      : base(dockControl, serviceProvider)
    {
    }

    public override void Dispose()
    {
      base.Dispose();
    }

    protected override void OnContentStateChanged(IWindowContent content, DockContent dockContent)
    {
      // The base call sets Title; the tab text repeats it so the document tab and caption match.
      base.OnContentStateChanged(content, dockContent);
      dockContent.TabText = GetLocalizedString(content.Title);
      dockContent.Icon = ((IDocumentWindowContent)content).Icon;

      var documentContent = content as IDocumentWindowContent;
      if (documentContent != null)
      {
        dockContent.IsModified = documentContent.Modified;
        dockContent.Description = GetLocalizedString(documentContent.ToolTip);
      }
    }

    protected override DockContent CreateDockContent()
    {
      // Documents may dock only in the document area; HideOnPerformClose is false here, while tool
      // panes set it to true.
      return new DockContent { HideOnPerformClose = false, AllowedDockPositions = AllowedDockPositions.Document, DefaultDockPosition = DockPosition.Document };
    }
  }

  internal sealed class ToolWindow : WindowBase, IToolWindow
  {
    private DockPosition defaultPosition;

    internal ToolWindow(ToolWindowInfo info, DockControl dockControl, IServiceProvider serviceProvider)
      : base(dockControl, serviceProvider)
    {
      // The position is kept so ShowInDefaultPosition can use it later; the cast below holds
      // because CreateDockContent returns a ToolWindowDockContent.
      defaultPosition = info.Position;
      ((ToolWindowDockContent)DockContent).ID = info.ID;
      DockContent.ShowCloseButton = info.CloseButton;
      DockContent.Title = GetLocalizedString(info.Title);
      DockContent.TabText = GetLocalizedString(info.TabText);
      DockContent.Icon = info.Icon;
    }

    public void ShowNoActivate()
    {
      // Differs from Show only in passing DockContentShowMethod.Select.
      DockContent.Show(DockControl, DockContentShowMethod.Select);
    }

    internal void ShowInDefaultPosition()
    {
      DockContent.Show(DockControl, defaultPosition, DockContentShowMethod.Select);
    }

    internal void SetToolbar(System.Windows.Controls.ToolBar toolBar)
    {
      ((ToolWindowDockContent)DockContent).SetToolbar(toolBar);
    }

    protected override void OnContentStateChanged(IWindowContent content, DockContent dockContent)
    {
      base.OnContentStateChanged(content, dockContent);
      // The cast requires tool-window content to implement IToolWindowContent; tab text comes from
      // its TabText rather than from Title.
      dockContent.TabText = GetLocalizedString(((IToolWindowContent)content).TabText);
    }

    protected override DockContent CreateDockContent()
    {
      return new ToolWindowDockContent();
    }
  }

  internal sealed class ToolWindowDockContent : DockContent
  {
    private string id;
    private ToolBar toolBar;
    private ContentControl toolbarPlaceholder;

    public ToolWindowDockContent()
    {
      HideOnPerformClose = true;
    }

    internal string ID
    {
      get
      {
        return id;
      }
      set
      {
        id = value;
      }
    }

    /// <summary>
    /// Before the template is applied there is no placeholder, so the toolbar is kept in the field
    /// and placed later by OnApplyTemplate.
    /// </summary>
    internal void SetToolbar(ToolBar toolBar)
    {
      if (toolbarPlaceholder != null)
        toolbarPlaceholder.Content = toolBar;
      else
        this.toolBar = toolBar;
    }

    /// <summary>
    /// The pane persists only its ID, which is the value passed in through ToolWindowInfo.ID.
    /// </summary>
    protected internal override object Save()
    {
      return id;
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // When no toolbar was stored, the placeholder reference is kept so later SetToolbar calls
      // can fill it directly.
      toolbarPlaceholder = GetTemplateChild("toolbarPlaceholder") as ContentControl;
      if (toolBar != null)
      {
        toolbarPlaceholder.Content = toolBar;
        toolbarPlaceholder = null;
      }
    }
  }
}
