// Stand-in for the add-in API of the host program (the WPF tab manager that loads add-ins into the
// IDE), which can't be had here. It holds only the members that Shaper calls and implements no
// engine: whoever plays the host (the example) implements ITabsStudioEngine.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using EnvDTE80;

namespace TabsStudioExt
{
    /// <summary>
    /// An add-in that the host connects to its engine and the IDE, and later disconnects.
    /// </summary>
    public interface ITabsStudioAddin
    {
        void OnConnection(ITabsStudioEngine engine, DTE2 dte);
        void OnDisconnection();
    }

    /// <summary>
    /// An add-in whose style text needs namespaces beyond the host's own.
    /// </summary>
    public interface IStyler
    {
        /// <summary>
        /// The xmlns declarations that the host adds to the resource dictionary holding the
        /// add-in's setters.
        /// </summary>
        string GetNamespacesForResourceDictionary();
    }

    /// <summary>
    /// The host's engine, as an add-in sees it.
    /// </summary>
    public interface ITabsStudioEngine
    {
        event EventHandler Initialize;
        event EventHandler<TabsEventArgs> TabsCreated;
        event EventHandler<TabsEventArgs> TabsDestroyed;

        /// <summary>
        /// Applies the styles of a presentation, sent under the given name.
        /// </summary>
        void UpdatePresentationStyles(string name, Presentation presentation);
    }

    /// <summary>
    /// A set of styles, each under the name of the element type it applies to.
    /// </summary>
    public class Presentation
    {
        /// <summary>
        /// Shaper passes two empty strings; this stand-in keeps neither.
        /// </summary>
        public Presentation(string first, string second)
        {
            Styles = new Dictionary<string, PresentationStyle>();
        }

        public Dictionary<string, PresentationStyle> Styles { get; private set; }
    }

    /// <summary>
    /// One style, as the texts of its WPF setters.
    /// </summary>
    public class PresentationStyle
    {
        public PresentationStyle()
        {
            Setters = new List<string>();
        }

        public List<string> Setters { get; private set; }
    }

    public class TabsEventArgs : EventArgs
    {
        public Tabs Tabs { get; set; }
    }

    /// <summary>
    /// One group of tabs in the host.
    /// </summary>
    public class Tabs
    {
        /// <summary>
        /// The panel that holds the group's tabs.
        /// </summary>
        public Panel TabPanel2 { get; set; }
    }
}
