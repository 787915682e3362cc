/*
 * Adds tab shaping to the Tabs Studio engine. On connection it keeps the engine, listens for its
 * Initialize event and creates a ZOrderManager over the same engine. When the engine initializes,
 * two XML strings are read from embedded resources and registered under the name "Shaper" as
 * styles for the tabs container and for each tab. Disconnection undoes the subscription and closes
 * the ZOrderManager. GetNamespacesForResourceDictionary supplies an XML namespace declaration that
 * maps the TabsStudioShaper prefix to this namespace in the Shaper assembly.
 */
using System;
using System.IO;
using System.Reflection;
using EnvDTE80;
using TabsStudioExt;

namespace TabsStudioShaper
{
    public class Shaper : ITabsStudioAddin, IStyler
    {
        private ITabsStudioEngine engine;
        private ZOrderManager zorderManager;

        #region ITabsStudioAddin Members
        public void OnConnection(ITabsStudioEngine engine_, DTE2 dte)
        {
            engine = engine_;
            engine.Initialize += OnInitialize;

            zorderManager = new ZOrderManager(engine);
        }

        public void OnDisconnection()
        {
            engine.Initialize -= OnInitialize;
            // Closing detaches the manager's engine and panel handlers and stops its timer.
            zorderManager.Close();
        }
        #endregion

        #region IStyler Members
        public string GetNamespacesForResourceDictionary()
        {
            return "xmlns:TabsStudioShaper=\"clr-namespace:TabsStudioShaper;assembly=Shaper\"";
        }
        #endregion

        private void OnInitialize(object sender, EventArgs e)
        {
            UpdatePresentationStyle();
        }

        private void UpdatePresentationStyle()
        {
            var presentation = new Presentation("", "");

            var style = new PresentationStyle();
            // Each style gets exactly one setter, which is the whole resource text.
            style.Setters.Add(LoadString("TabsMargin.xml"));
            presentation.Styles.Add("TabsStudio:Tabs", style);

            style = new PresentationStyle();
            style.Setters.Add(LoadString("TabTemplate.xml"));
            presentation.Styles.Add("TabsStudio:Tab", style);

            // The engine receives both styles together, keyed by this add-in's name.
            engine.UpdatePresentationStyles("Shaper", presentation);
        }

        private static string LoadString(string resource)
        {
            // The resource name is built by prefixing "Shaper.Resources."; a name that is not
            // found yields a null stream, which the StreamReader constructor rejects with an
            // exception.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"Shaper.Resources." + resource))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
