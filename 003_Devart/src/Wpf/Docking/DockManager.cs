namespace Devart.Wpf.Docking {
  using System;

  /// <summary>
  /// Settings shared by every dock control. AllowDocking off leaves the user only Close on a tab;
  /// HideDocumentTabs applies to document tabs created after it is set.
  /// </summary>
  public static class DockManager {
    public static Boolean AllowDocking {
      get { return _allowDocking; }
      set { _allowDocking = value; }
    }

    public static Boolean HideDocumentTabs {
      get { return _hideDocumentTabs; }
      set { _hideDocumentTabs = value; }
    }

    private static Boolean _allowDocking = true;
    private static Boolean _hideDocumentTabs;
  }
}
