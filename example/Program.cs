// The host's part, which the host itself would do: an engine that applies the styles an add-in
// sends, the tab strip and tab types that those styles name, and a window whose tabs the real
// Shaper, TabShape and ZOrderManager shape and order.
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using TabsStudioExt;
using TabsStudioShaper;

namespace ShaperExample
{
    /// <summary>
    /// The host's tab strip, which the style name "TabsStudio:Tabs" points at.
    /// </summary>
    public class Tabs : StackPanel
    {
        public Tabs()
        {
            Orientation = Orientation.Horizontal;
        }
    }

    /// <summary>
    /// The host's tab, which the style name "TabsStudio:Tab" points at.
    /// </summary>
    public class Tab : ContentControl
    {
        public bool IsTabSelected
        {
            get
            {
                return (bool)GetValue(IsTabSelectedProperty);
            }
            set
            {
                SetValue(IsTabSelectedProperty, value);
            }
        }

        /// <summary>
        /// Read by ZOrderManager under this name. A change runs a layout pass, which ZOrderManager
        /// watches.
        /// </summary>
        public static readonly DependencyProperty IsTabSelectedProperty =
            DependencyProperty.Register("IsTabSelected", typeof(bool), typeof(Tab), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsArrange));
    }

    /// <summary>
    /// The host's engine: it applies each presentation it is sent to the window's resources.
    /// </summary>
    public class Engine : ITabsStudioEngine
    {
        private ResourceDictionary resources;
        private IStyler styler;

        public Engine(ResourceDictionary resources_, IStyler styler_)
        {
            resources = resources_;
            styler = styler_;
        }

        public event EventHandler Initialize;
        public event EventHandler<TabsEventArgs> TabsCreated;
        public event EventHandler<TabsEventArgs> TabsDestroyed;

        public void RaiseInitialize()
        {
            Initialize?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseTabsCreated(TabsStudioExt.Tabs tabs)
        {
            TabsCreated?.Invoke(this, new TabsEventArgs { Tabs = tabs });
        }

        public void RaiseTabsDestroyed(TabsStudioExt.Tabs tabs)
        {
            TabsDestroyed?.Invoke(this, new TabsEventArgs { Tabs = tabs });
        }

        /// <summary>
        /// Each style becomes an implicit style, keyed by its TargetType, so it applies to every
        /// element of that type in the window.
        /// </summary>
        public void UpdatePresentationStyles(string name, Presentation presentation)
        {
            var xaml = new StringBuilder();
            xaml.Append("<ResourceDictionary xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"");
            xaml.Append(" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"");
            xaml.AppendFormat(" xmlns:TabsStudio=\"clr-namespace:{0};assembly={1}\"", typeof(Tab).Namespace, typeof(Tab).Assembly.GetName().Name);
            xaml.AppendFormat(" {0}>", styler.GetNamespacesForResourceDictionary());
            foreach (var style in presentation.Styles)
            {
                xaml.AppendFormat("<Style TargetType=\"{0}\">", style.Key);
                foreach (string setter in style.Value.Setters)
                {
                    xaml.Append(setter);
                }
                xaml.Append("</Style>");
            }
            xaml.Append("</ResourceDictionary>");

            resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Parse(xaml.ToString()));
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new Application();

            var strip = new Tabs();
            foreach (string file in new[] { "Program.cs", "Shaper.cs", "README.md" })
            {
                var tab = new Tab { Content = file, Background = Brushes.Gainsboro };
                tab.MouseLeftButtonDown += (sender, e) => Select(strip, (Tab)sender);
                strip.Children.Add(tab);
            }
            ((Tab)strip.Children[1]).IsTabSelected = true;
            var window = new Window { Title = "Shaper example", Content = strip, Width = 400, Height = 120 };

            var shaper = new Shaper();
            var engine = new Engine(window.Resources, shaper);
            shaper.OnConnection(engine, null);
            engine.RaiseInitialize();

            var tabs = new TabsStudioExt.Tabs { TabPanel2 = strip };
            engine.RaiseTabsCreated(tabs);
            window.Closed += (sender, e) =>
            {
                engine.RaiseTabsDestroyed(tabs);
                shaper.OnDisconnection();
            };

            application.Run(window);
        }

        private static void Select(Tabs strip, Tab selected)
        {
            foreach (Tab tab in strip.Children)
            {
                tab.IsTabSelected = tab == selected;
            }
        }
    }
}
