/*
 * Holds the key, dock side, size and parent key for one dock panel and builds the WPF DockPanel
 * lazily: the first read of DockPanel creates it, applies Dock, Width and Height, and sets
 * IsCreateDockPanel, while later reads return the same instance. Width and Height start as NaN,
 * which WPF treats as automatic sizing.
 */
using System.Windows.Controls;

namespace ConfigCreate.Model;

internal class DockPanelData
{
    private DockPanel? dpanel;

    internal double Width { get; set; } = double.NaN;

    internal double Height { get; set; } = double.NaN;

    internal string ParentKey { get; set; } = string.Empty;

    internal DockPanelData(string dockPanelKey)
    {
        DockPanelKey = dockPanelKey;
    }

    internal string DockPanelKey { get; set; }

    internal Dock Dock { get; set; }

    internal DockPanel DockPanel
    {
        get
        {
            if (dpanel == null)
            {
                dpanel = new DockPanel();
                DockPanel.SetDock(dpanel, Dock);
                if (Width != double.NaN)
                {
                    dpanel.Width = Width;
                }

                if (Height != double.NaN)
                {
                    dpanel.Height = Height;
                }

                IsCreateDockPanel = true;
            }

            return dpanel;
        }
    }

    internal bool IsCreateDockPanel { get; set; } = false;
}
