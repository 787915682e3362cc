using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace TabsStudioShaper.Tests
{
    public class StylesTest
    {
        /// <summary>
        /// The setters that Initialize sends, placed as the host places them: in a resource
        /// dictionary that declares the WPF namespaces, the host's TabsStudio prefix and the
        /// add-in's own. Parsed as XML only, since WPF does not load here.
        /// </summary>
        [Fact]
        public void StyleTextNamesTabShapeInShapersAssembly()
        {
            string dictionary =
                "<ResourceDictionary xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
                " xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\" xmlns:TabsStudio=\"urn:host\" " +
                new Shaper().GetNamespacesForResourceDictionary() + ">" +
                "<Style TargetType=\"TabsStudio:Tabs\">" + Load("TabsMargin.xml") + "</Style>" +
                "<Style TargetType=\"TabsStudio:Tab\">" + Load("TabTemplate.xml") + "</Style>" +
                "</ResourceDictionary>";

            XElement tabShape = XDocument.Parse(dictionary).Descendants().Single(e => e.Name.LocalName == "TabShape");

            // TabShape stands beside Shaper, in its namespace and assembly.
            Type shaper = typeof(Shaper);
            Assert.Equal("clr-namespace:" + shaper.Namespace + ";assembly=" + shaper.Assembly.GetName().Name, tabShape.Name.NamespaceName);
        }

        private static string Load(string resource)
        {
            using (Stream stream = typeof(Shaper).Assembly.GetManifestResourceStream("Shaper.Resources." + resource))
            {
                Assert.NotNull(stream);
                return new StreamReader(stream).ReadToEnd();
            }
        }
    }
}
