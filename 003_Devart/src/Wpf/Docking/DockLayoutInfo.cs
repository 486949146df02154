namespace Devart.Wpf.Docking {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Markup;

  /// <summary>
  /// A saved layout: the ids that the contents' Save gave, and the show actions that put them back,
  /// whose Source is an index into Contents. Its text form is XAML: XamlWriter.Save writes it and
  /// XamlReader.Load reads it back, for example
  /// &lt;DockLayoutInfo xmlns="clr-namespace:Devart.Wpf.Docking;assembly=Devart.AppCore.Wpf"
  /// xmlns:s="clr-namespace:System;assembly=mscorlib"&gt;&lt;DockLayoutInfo.Contents&gt;&lt;s:String&gt;Output&lt;/s:String&gt;
  /// &lt;/DockLayoutInfo.Contents&gt;&lt;ShowAsDockPositionAction Source="0" DockPosition="Bottom"/&gt;&lt;/DockLayoutInfo&gt;.
  /// </summary>
  [ContentProperty("ShowActions")]
  public sealed class DockLayoutInfo {
    public DockLayoutInfo() {
      _contents = new List<Object>();
      _showActions = new List<ShowAction>();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public List<Object> Contents {
      get { return _contents; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public List<ShowAction> ShowActions {
      get { return _showActions; }
    }

    private List<Object> _contents;
    private List<ShowAction> _showActions;
  }
}
