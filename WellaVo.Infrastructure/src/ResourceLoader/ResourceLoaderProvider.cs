/*
 * Loads the localized UI strings from one Setup row whose binary value holds an XML document of
 * Resource elements, and indexes them by resource name. A single shared loader instance is exposed
 * statically. LoadResources must run before GetText, because GetText reads the dictionary that
 * ParseXml fills, using the language set in UILanguage.
 */
using ApplicationResources = WellaVo.Resources;
using WellaVo.Data.Models;
using WellaVo.Resources;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace WellaVo.Infrastructure.ResourceLoader
{
    public static class ResourceLoaderProvider
    {
        /// <summary>
        /// One shared instance, created when the class is first used, so every caller reads the
        /// same dictionary and language setting.
        /// </summary>
        public static SetupTableResourceLoader SetupTableResourceLoader = new SetupTableResourceLoader();
    }
    public class SetupTableResourceLoader : IResourceLoader
    {
        public Dictionary<string, TextResource> Resources { get; set; }
        public string UILanguage { get; set; }
        public bool ResourcesLoaded { get; set; }

        public SetupTableResourceLoader()
        {
            Resources = new Dictionary<string, TextResource>();
        }

        public string GetText(string resourceKey)
        {
            // An unknown key throws KeyNotFoundException; an unrecognized UILanguage gives null.
            return Resources[resourceKey].GetResourceText(UILanguage);
        }

        public void LoadResources()
        {
            // Cleared first so that a reload replaces the entries instead of hitting duplicate
            // keys in Add.
            this.Resources.Clear();
            string xmlString = null;

            using (var dbContext = new WellaVoDbContext())
            {
                // SingleOrDefault throws if more than one row has this name; if none has it, setup
                // is null and reading BlobValue throws.
                dbContext.Setup.Where(x => string.Compare("UIResources.CompanyModule", x.Name) == 0).Load();
                var setup = dbContext.Setup.Local.SingleOrDefault(x => string.Compare("UIResources.CompanyModule", x.Name) == 0);
                xmlString = Encoding.UTF8.GetString(setup.BlobValue);
            }

            ParseXml(xmlString);
            // True only when at least one Resource element was parsed.
            ResourcesLoaded = this.Resources != null && this.Resources.Count > 0;
        }

        private void ParseXml(string resourceXml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.LoadXml(resourceXml);
            var resourceNodes = doc.GetElementsByTagName("Resource");
            foreach (XmlNode resourceNode in resourceNodes)
            {
                var resourceNodeAttribute = resourceNode.Attributes["Name"];
                TextResource textResource = new TextResource();
                foreach (XmlNode node in resourceNode.ChildNodes)
                {
                    // Every child node of a Resource must carry both Language and Text attributes,
                    // or reading Value throws.
                    var languageAttribute = node.Attributes["Language"];
                    var textAttribute = node.Attributes["Text"];

                    textResource.SetResourceText(languageAttribute.Value, textAttribute.Value);
                }
                // A repeated Name makes Add throw, leaving the entries added so far in place.
                this.Resources.Add(resourceNodeAttribute.Value, textResource);
            }
        }
    }
}
