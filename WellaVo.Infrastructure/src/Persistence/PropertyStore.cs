/*
 * Persists UI state in an XML file under the user's local application data folder, in a subfolder
 * named from the assembly's company and product attributes. The constructor seeds that file from
 * an embedded XML resource when it is missing, loads it into one XmlDocument, and replaces its
 * Configuration section with the resource's when their Version texts differ. Each window and grid
 * load or save first rebuilds the properties map from Configuration, which lists, per element
 * name, the attribute names to persist for that type; GetConfiguration walks the base-type chain
 * to find the entry. Saved values go under Store, keyed by type name, grid item type or a
 * caller-given node name, and each save rewrites the whole file. Map quick views are kept apart
 * under Store/QuickViews, one child per map provider.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Reflection;
using System.Windows.Forms;
using WellaVo.Infrastructure.GridViewHeader;
using Telerik.Windows.Data;

namespace WellaVo.Infrastructure.Persistence
{
    /// <summary>
    /// Each instance keeps its own in-memory copy of the file and writes all of it back on each
    /// save, so changes made through one instance are seen by another only once a new instance
    /// loads the file.
    /// </summary>
    public sealed class PropertyStore
    {
        /// <summary>
        /// Error message showing failure reason
        /// </summary>
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Folder holding the settings file: LocalApplicationData combined with the company and
        /// product names read in the constructor.
        /// </summary>
        private string settingsPath;
        /// <summary>
        /// Full path of the settings file, the store name plus an .xml extension; each
        /// WriteXmlChanges call overwrites it.
        /// </summary>
        private string settingsFile;
        /// <summary>
        /// Left null when the assembly has no AssemblyCompanyAttribute, and Path.Combine throws on
        /// a null part.
        /// </summary>
        private string companyName;
        private string productName;

        /// <summary>
        /// Maps a Configuration child element name, matched against type names, to the attribute
        /// names listed on it, which are the property names to persist for that type. Rebuilt by
        /// LoadConfiguration at the start of each window and grid load or save, and cleared at the
        /// end of MergeXmlVersions.
        /// </summary>
        private Dictionary<string, List<string>> properties = new Dictionary<string, List<string>>();
        /// <summary>
        /// Separates entries inside one grid attribute value, e.g. IsVisible="Name=1;Date=0"; a
        /// column name containing it would be split apart on load.
        /// </summary>
        char separator = ';';

        /// <summary>
        /// In-memory copy of the settings file; all reads and writes go through it and
        /// WriteXmlChanges serializes it back.
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// Creates a PropertyStore with path to file based on company name and product name.
        /// </summary>
        /// <param name="storeName">Config file name</param>
        public PropertyStore(string storeName)
        {
            // Scans the attributes of the assembly that defines this class for company and
            // product; an attribute that is absent leaves its field null.
            foreach (object o in this.GetType().Assembly.GetCustomAttributes(false))
            {
                // Exact type check, so only the attribute type itself matches, not a subclass of
                // it.
                if (o.GetType() == typeof(AssemblyCompanyAttribute))
                {
                    this.companyName = ((AssemblyCompanyAttribute)o).Company;
                }

                if (o.GetType() == typeof(AssemblyProductAttribute))
                {
                    this.productName = ((AssemblyProductAttribute)o).Product;
                }
            }

            // Per-user, non-roaming application data folder.
            var localSetting = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            this.settingsPath = Path.Combine(localSetting, this.companyName, this.productName);

            // CreateDirectory builds the company and product levels together when neither exists
            // yet.
            if (!Directory.Exists(this.settingsPath))
            {
                Directory.CreateDirectory(this.settingsPath);
            }

            // storeName is the file's base name, so a store name of Main gives Main.xml in that
            // folder.
            this.settingsFile = Path.Combine(this.settingsPath, storeName) + ".xml";
            // A missing file is seeded from the embedded resource first, so Load below always has
            // a file to read.
            if (!File.Exists(this.settingsFile))
            {
                this.CreateDefaultConfigFile();
            }

            // Load throws when the file is not well-formed XML; nothing here catches it.
            this.xmlDoc = new XmlDocument();
            this.xmlDoc.Load(this.settingsFile);

            // Must run after Load: it compares the file's Version with the resource's and may
            // rewrite the file.
            this.MergeXmlVersions();
        }

        /// <summary>
        /// Loads the window and size properties from disk.
        /// </summary>
        /// <param name="uiObject">The window</param>
        public void LoadObject(object uiObject)
        {
            // GetConfiguration reads the map this fills; after construction the map is empty
            // because MergeXmlVersions clears it.
            LoadConfiguration();

            Type objectType = uiObject.GetType();
            // Property names come from the type's own Configuration entry or its nearest base
            // type's entry; GetConfiguration throws when neither exists.
            List<string> propertyValues = this.GetConfiguration(objectType);

            foreach (string propertyName in propertyValues)
            {
                // Values live on an element named after the concrete type's short name, even when
                // the property list came from a base type's entry. The lookup does not depend on
                // the loop variable, so the same node is found on each pass.
                XmlNode xmlNode = this.xmlDoc.SelectSingleNode(string.Format("//Settings/Store/{0}", uiObject.GetType().Name));
                if (xmlNode == null)
                {
                    continue;
                }

                // A property listed in Configuration but never saved has no attribute and keeps
                // its current value.
                XmlAttribute property = xmlNode.Attributes[propertyName];
                if (property == null)
                {
                    continue;
                }

                object attribValue;

                PropertyInfo o = objectType.GetProperty(propertyName);
                // Enum properties such as WindowState are parsed by member name; others go through
                // Convert.ChangeType with the invariant culture, matching how AppendNode wrote
                // them, e.g. "1234.5" becomes a double 1234.5 in any locale.
                if (o.PropertyType.IsEnum)
                {
                    attribValue = Enum.Parse(o.PropertyType, property.Value);
                }
                else
                {
                    attribValue = Convert.ChangeType(property.Value, o.PropertyType, CultureInfo.InvariantCulture);
                }

                o.SetValue(uiObject, attribValue);
            }

            // Only these two window types get the on-screen correction, run after Left, Top, Width
            // and Height were restored; other objects keep the loaded values as they are.
            if (uiObject is RadWindow || uiObject is RadRibbonWindow)
            {
                this.SetWindowVisible(uiObject);
            }
        }

        /// <summary>
        /// Saves the properties for specified object.
        /// </summary>
        /// <param name="uiObject">Rad Window</param>
        public void SaveObject(object uiObject)
        {
            // Rebuilds the map with the same lookup as LoadObject, so both sides use the same
            // attribute set.
            LoadConfiguration();

            Type objectType = uiObject.GetType();
            List<string> propertyValues = this.GetConfiguration(objectType);

            foreach (string propertyName in propertyValues)
            {
                // Values are read by reflection in the order the attributes appear in
                // Configuration.
                object value = objectType.GetProperty(propertyName).GetValue(uiObject);

                // A minimized state is stored as Normal, so LoadObject never restores a window
                // minimized. Both comparisons are case-sensitive.
                if (string.Compare(propertyName, "WindowState", false) == 0
                    && 0 == string.Compare(value.ToString(), "Minimized", false))
                {
                    value = WindowState.Normal;
                }
                // AppendNode creates Store and the type's element on the first save and overwrites
                // the attribute afterwards, writing the value with the invariant culture.
                this.AppendNode("//Settings/Store", uiObject.GetType().Name, propertyName, value);
            }

            // All of this call's changes go to disk in one write.
            this.WriteXmlChanges();
        }

        /// <summary>
        /// Takes dynamic so one method serves both window types through their Left, Top, Width and
        /// Height members; the int casts truncate fractional positions for the hit test, and full
        /// screen Bounds are used rather than the working area.
        /// </summary>
        private void SetWindowVisible(dynamic window)
        {
            var screens = Screen.AllScreens;
            bool visible = false;
            // Only the top-left corner decides the monitor: a window at Left=1900 on a 1920-wide
            // monitor counts as on it even though most of it lies past the edge, and is then
            // fitted below.
            foreach (var screen in screens)
            {
                System.Drawing.Rectangle workingMonitor = screen.Bounds;
                if (workingMonitor.Contains((int)window.Left, (int)window.Top))
                {
                    visible = true;

                    // A window that runs past the monitor's right or bottom edge is moved to that
                    // monitor's left or top edge and fitted to it.
                    if (window.Left + window.Width > workingMonitor.Right)
                    {
                        // Example: on a monitor spanning 0 to 1920, Left=1500 with Width=800
                        // reaches 2300, past 1920, so Left becomes 0 and Width 1920.
                        window.Left = workingMonitor.Left;
                        window.Width = workingMonitor.Width;
                    }

                    if (window.Top + window.Height > workingMonitor.Bottom)
                    {
                        // Same for height: on a monitor with Top 0 and Bottom 1080, Top=900 with
                        // Height=400 reaches 1300, so Top becomes 0 and Height 1080.
                        window.Top = workingMonitor.Top;
                        window.Height = workingMonitor.Height;
                    }

                    // Stops at the first monitor containing the corner.
                    break;
                }
            }
            // No monitor contains the corner, e.g. a window saved on a second monitor that is now
            // detached: it moves to 0,0, the primary screen's top-left corner.
            if (!visible)
            {
                window.Left = 0;
                window.Top = 0;

                // Check that window fits on screen and resize if necessary
                if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width < window.Width)
                {
                    window.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                }
                if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height < window.Height)
                {
                    window.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                }
            }
        }

        /// <summary>
        /// Store the locations ids(caregivers) in the config file
        /// </summary>
        /// <param name="filteredCareGivers">filtered caregivers ids</param>
        /// <param name="nodeName">the name of the tag</param>
        public void SaveLocationsFilter(List<int> filteredCareGivers, string nodeName)
        {
            LoadConfiguration();

            // Builds a comma list, e.g. ids 3, 7 and 12 give "3,7,12" once the trailing comma is
            // trimmed; an empty list writes an empty attribute.
            StringBuilder saveIds = new StringBuilder(string.Empty);

            foreach (int id in filteredCareGivers)
            {
                saveIds.Append(id);
                saveIds.Append(',');
            }

            // Stored as attribute Id on an element named nodeName directly under Store; a nodeName
            // that is not a valid XML name makes CreateNode throw.
            this.AppendNode("//Settings/Store", nodeName, "Id", saveIds.ToString().TrimEnd(','));
            this.WriteXmlChanges();
        }

        /// <summary>
        /// In the config file load the locations filter
        /// </summary>
        /// <param name="nodeName">the tag name</param>
        /// <returns>the filter</returns>
        public List<int> LoadLocationsFilter(string nodeName)
        {
            this.LoadConfiguration();

            List<int> retVal = new List<int>();
            // nodeName goes into the XPath as it is, so it must be a plain element name.
            XmlNode xmlNode = this.xmlDoc.SelectSingleNode("//Settings/Store/" + nodeName);
            if (xmlNode == null)
            {
                // A missing node or attribute gives an empty list, never null.
                return retVal;
            }

            XmlAttribute xmlAttribute = xmlNode.Attributes["Id"];
            if (xmlAttribute == null)
            {
                return retVal;
            }

            // Empty pieces are dropped and pieces that are not integers are skipped, so "3,,x,7"
            // yields 3 and 7.
            var ids = xmlAttribute.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string value in ids)
            {
                int careGiverId;
                if (!(int.TryParse(value, out careGiverId)))
                {
                    continue;
                }

                retVal.Add(careGiverId);
            }
            return retVal;
        }

        /// <summary>
        /// Overwrites the whole settings file from xmlDoc using GetXmlWriterSettings; the finally
        /// block closes the writer and releases the file even when WriteTo throws.
        /// </summary>
        private void WriteXmlChanges()
        {
            XmlWriter xmlWriter = XmlWriter.Create(this.settingsFile, this.GetXmlWriterSettings());
            try
            {
                this.xmlDoc.WriteTo(xmlWriter);
                xmlWriter.Flush();
            }
            finally
            {
                xmlWriter.Close();
            }
        }

        /// <summary>
        /// Creates and fill it with default values.
        /// </summary>
        public void CreateDefaultConfigFile()
        {
            // Copies the embedded resource's bytes to settingsFile unchanged; xmlDoc is not
            // reloaded here, so a later save writes the in-memory document over the copied
            // defaults.
            Assembly exeAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // Must match the embedded file's manifest resource name; GetResourceFileAsXml uses the
            // same string.
            string resourceName = "WellaVo.Infrastructure.Persistence.PropertyStore.xml";

            using (Stream inputStream = exeAssembly.GetManifestResourceStream(resourceName))
            {
                // File.Create truncates a file that already exists.
                using (Stream outputStream = File.Create(this.settingsFile))
                {
                    inputStream.CopyTo(outputStream);
                }
            }
        }

        /// <summary>
        /// Determines what information will be saved on settings dependent on WindowType
        /// </summary>
        private void LoadConfiguration()
        {
            // Cleared first so repeated calls do not hit the duplicate-key exception of
            // Dictionary.Add.
            this.properties.Clear();

            // Each child of Configuration becomes one entry with its element name as key and its
            // attribute names as the list; attribute values are ignored. Example: <RadWindow
            // Left="" Top=""/> maps RadWindow to [Left, Top]. Two children with the same name make
            // Add throw, and a DefaultQuickView child becomes an entry too.
            foreach (XmlNode componentSetting in this.xmlDoc.SelectSingleNode("//Settings/Configuration").ChildNodes)
            {
                List<string> settings = new List<string>();
                foreach (XmlAttribute attribute in componentSetting.Attributes)
                {
                    settings.Add(attribute.Name);
                }

                this.properties.Add(componentSetting.Name, settings);
            }
        }

        /// <summary>
        /// Determines what information will be loaded.
        /// </summary>
        /// <returns>List of properties for loading</returns>
        private List<string> GetConfiguration(Type objectType)
        {
            // Walks from the given type up its BaseType chain until a short type name is a key,
            // e.g. a RadGridView subclass with no entry of its own uses the RadGridView entry.
            // Names are matched without namespaces, the first match wins, and running out of base
            // types throws with the original type name and the file path.
            string originalName = objectType.Name;
            
            bool found = this.properties.ContainsKey(objectType.Name);
            while (!found && objectType != null)
            {
                objectType = objectType.BaseType;
                if (objectType != null)
                {
                    found = this.properties.ContainsKey(objectType.Name);
                }
            }

            List<string> propertyValues = new List<string>();

            if (!found)
            {
                throw new Exception(string.Format("Invalid PropertyStore settings: {0}, {1}", originalName, this.settingsFile));
            }

            // objectType is now the matching ancestor, and the returned list is the map's own
            // instance, not a copy.
            propertyValues = this.properties[objectType.Name];

            return propertyValues;
        }

        private XmlWriterSettings GetXmlWriterSettings()
        {
            // Two-space indentation and CRLF line ends; NewLineHandling.Replace also turns line
            // breaks inside text into CRLF.
            return new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "  ",
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace,
            };
        }

        /// <summary>
        /// Append property to XML and sets the value.
        /// </summary>
        /// <param name="nodeName"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        private void AppendNode(string parentName, string nodeName, string propertyName, object value)
        {
            // parentName is an XPath starting with //Settings/; missing levels are created below
            // Settings, e.g. //Settings/Store/MainWindow creates Store and then MainWindow when
            // they are absent.
            XmlNode parentNode = this.xmlDoc.SelectSingleNode(parentName);

            if (parentNode == null)
            {
                // Strips the //Settings/ prefix and walks the remaining names from the document
                // element Settings, so the path must start with exactly that prefix.
                var parentNames = parentName.Remove(0, "//Settings/".Length);
                parentNode = this.xmlDoc["Settings"];

                foreach (var name in parentNames.Split(new char[] { '/' }))
                {
                    // Each level is looked up as a child of the previous one and created only if
                    // missing.
                    var selNode = parentNode.SelectSingleNode(name);
                    if (selNode == null)
                    {
                        selNode = this.xmlDoc.CreateNode(XmlNodeType.Element, name, string.Empty);
                        parentNode.AppendChild(selNode);
                    }
                    parentNode = selNode;
                }
            }

            // The indexer finds the first child element with that name, so repeated saves update
            // one element rather than adding more.
            XmlNode node = parentNode[nodeName];
            if (node == null)
            {
                node = this.xmlDoc.CreateNode(XmlNodeType.Element, nodeName, string.Empty);
                parentNode.AppendChild(node);
            }

            XmlAttribute attribute = node.Attributes[propertyName];
            if (attribute == null)
            {
                attribute = this.xmlDoc.CreateAttribute(propertyName);
                node.Attributes.Append(attribute);
            }

            // Values become invariant-culture text, e.g. a double 1234.5 is "1234.5" in any locale
            // and enums become member names, which LoadObject parses back.
            attribute.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds an absolute path by climbing parent names up to the document, e.g. an Item under
        /// Items under Settings gives "//Settings/Items/Item".
        /// </summary>
        private string GetNodePath(XmlNode node)
        {
            string path = node.Name;

            XmlNode parent;
            while ((parent = node.ParentNode).NodeType != XmlNodeType.Document)
            {
                path = parent.Name + "/" + path;
                node = parent;
            }

            return "//" + path;
        }
 
        //return embedded resource file xml document
        private XmlDocument GetResourceFileAsXml()
        {
            // Reads the same embedded resource that seeds new files.
            Assembly exeAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = "WellaVo.Infrastructure.Persistence.PropertyStore.xml";
            string resource;
            using (Stream inputStream = exeAssembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(inputStream))
            {
                resource = reader.ReadToEnd();
            }

            // Empty or whitespace resource text yields null rather than a document.
            if (string.IsNullOrWhiteSpace(resource))
            {
                return null;
            }

            XmlDocument resXML = new XmlDocument();
            resXML.LoadXml(resource);
            return resXML;
        }

        private void MergeXmlVersions()
        {
            // Fills the map, which is cleared again on both exits below.
            LoadConfiguration();

            XmlDocument resourceXML = this.GetResourceFileAsXml();
            XmlNode xmlFileVersionNode = xmlDoc.SelectSingleNode("//Settings/Version");
            XmlNode resFileVersionNode = resourceXML.SelectSingleNode("//Settings/Version");
            XmlNode xmlResConfig;
            XmlNode resConfigNode;
            XmlNode selSettingsNode;
            XmlNode importedNode;

            // Nothing changes when either document lacks a Version element or both Version texts
            // are equal; the test is plain string equality, so any difference, older or newer,
            // triggers the merge.
            if (xmlFileVersionNode == null
                || resFileVersionNode == null
                || xmlFileVersionNode.InnerText == resFileVersionNode.InnerText)
            {
                properties.Clear();
                return;
            }

            // The file takes the resource's version, so the merge runs once per resource version.
            xmlFileVersionNode.InnerText = resFileVersionNode.InnerText;

            const string configurationName="//Settings/Configuration";
            xmlResConfig = resourceXML.SelectSingleNode(configurationName);
            resConfigNode=xmlDoc.SelectSingleNode(configurationName);
            selSettingsNode = xmlDoc.SelectSingleNode("//Settings");
            // Only Configuration is replaced; Store, which holds the saved values, is kept. The
            // file's Configuration element must exist for RemoveChild to succeed.
            selSettingsNode.RemoveChild(resConfigNode);
            // ImportNode with deep=true copies the resource subtree into this document, which is
            // required before inserting nodes that came from another XmlDocument.
            importedNode = xmlDoc.ImportNode(xmlResConfig, true);
            // The new section goes right after Version, whatever position the old one had.
            selSettingsNode.InsertAfter(importedNode, xmlFileVersionNode);

            properties.Clear();
            // The merged document is written at once, so later instances load the updated version.
            WriteXmlChanges();
        }

        /// <summary>
        /// Restores column visibility, order, widths, sorting, grouping, group panel visibility and
        /// expanded group ids onto the grid from //Settings/Store/{parentContainerName}/{item type
        /// name}. The properties handled come from the grid type's Configuration entry, and each
        /// attribute holds separator-separated entries in the format SaveGrid writes. A grid with
        /// no items yet is skipped, because the tag name comes from the first item's type.
        /// </summary>
        public void LoadGrid(RadGridView grid, string parentContainerName)
        {
            if (grid == null)
            {
                return;
            }

            LoadConfiguration();
            Type objectType = grid.GetType();
            List<string> propertyValues = this.GetConfiguration(objectType);


            Tuple<string, double?> vAttrib;
            string tagName = GetGridType(grid);

            if (string.IsNullOrWhiteSpace(tagName))
            {
                return;
            }
            foreach (string propertyName in propertyValues)
            {
                // Same node on each pass; both names go into the XPath as they are.
                XmlNode xmlNode = this.xmlDoc.SelectSingleNode(string.Format("//Settings/Store/{0}/{1}",parentContainerName, tagName));
                if (xmlNode == null)
                {
                    continue;
                }
                XmlAttribute property = xmlNode.Attributes[propertyName];
                if (property == null)
                {
                    continue;
                }
                // Entries like "Name=1;Date=0" are split on the separator, with empty pieces
                // dropped.
                var propertyVals = property.Value.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var val in propertyVals)
                {
                    if (string.IsNullOrEmpty(val))
                    {
                        continue;
                    }
                    //skip if was sorted from sort descriptors
                    bool alreadySorted = false;
                    // Case-insensitive UniqueName match; the flag is computed for every entry but
                    // only the sort cases read it, so a column already in SortDescriptors is not
                    // added twice.
                    foreach (ColumnSortDescriptor sorter in grid.SortDescriptors)
                    {
                        if (sorter.Column != null
                            && 0 == string.Compare(sorter.Column.UniqueName, val, true))
                        {
                            alreadySorted = true;
                            break;
                        }
                    }
                    // Inside this switch, continue moves to the next entry and break only ends the
                    // switch for this entry.
                    switch (propertyName)
                    {
                        case "IsVisible":
                            vAttrib = SplitAttribVal(val);

                            // Entries without '=' or without a numeric part are skipped.
                            if (string.IsNullOrEmpty(vAttrib.Item1) || !vAttrib.Item2.HasValue)
                            {
                                continue;
                            }

                            var vColumn = grid.Columns[vAttrib.Item1];
                            // The double part is truncated to int, so "Name=1.9" counts as 1.
                            int vValue = (int)vAttrib.Item2.Value;

                            if (vColumn == null)
                            {
                                continue;
                            }

                            // Only value 1 makes the column visible; 0 or any other number hides
                            // it.
                            vColumn.IsVisible = (vValue == 1);
                            break;

                        case "DisplayIndex":
                            vAttrib = SplitAttribVal(val);

                            if (string.IsNullOrEmpty(vAttrib.Item1) || !vAttrib.Item2.HasValue)
                            {
                                continue;
                            }

                            var dColumn = grid.Columns[vAttrib.Item1];
                            int dValue = (int)vAttrib.Item2.Value;

                            // Indexes at or past the column count are skipped, e.g. with 5 columns
                            // a saved index of 5 is ignored.
                            if (dColumn == null || dValue >= grid.Columns.Count)
                            {
                                continue;
                            }

                            dColumn.DisplayIndex = dValue;
                            break;

                        case "AscendingSort":
                            if (alreadySorted)
                            {
                                continue;
                            }
                            // Sort entries are bare column unique names without '='; descriptors
                            // are added in saved order.
                            var descriptorAsc = new Telerik.Windows.Controls.GridView.ColumnSortDescriptor();
                            descriptorAsc.Column = grid.Columns[val];
                            descriptorAsc.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                            grid.SortDescriptors.Add(descriptorAsc);
                            break;

                        case "DescendingSort":
                            if (alreadySorted)
                            {
                                continue;
                            }
                            var descriptorDesc = new Telerik.Windows.Controls.GridView.ColumnSortDescriptor();
                            descriptorDesc.Column = grid.Columns[val];
                            descriptorDesc.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                            grid.SortDescriptors.Add(descriptorDesc);
                            break;

                        // Group entries are Name=code, where SaveGrid writes 0 for no direction, 1
                        // for ascending and 2 for descending.
                        case "Group":
                            bool alreadyGrouped = false;
                            vAttrib = SplitAttribVal(val);

                            if (string.IsNullOrEmpty(vAttrib.Item1) || !vAttrib.Item2.HasValue)
                            {
                                continue;
                            }
                            foreach (var group in grid.GroupDescriptors)
                            {
                                // Each existing descriptor is cast to ColumnGroupDescriptor, so a
                                // grouping already on the grid for the same column blocks a
                                // duplicate.
                                if (0 == string.Compare(((ColumnGroupDescriptor)group).Column.UniqueName, vAttrib.Item1, true))
                                {
                                    alreadyGrouped = true;
                                    break;
                                }
                            }

                            if (alreadyGrouped)
                            {
                                continue;
                            }

                            ColumnGroupDescriptor grouper = new ColumnGroupDescriptor();
                            grouper.Column = grid.Columns[vAttrib.Item1];
                            // Code 0 or any other value leaves SortDirection at the new
                            // descriptor's default.
                            if ((int)vAttrib.Item2.Value == 1)
                            {
                                grouper.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                            }
                            else if ((int)vAttrib.Item2.Value == 2)
                            {
                                grouper.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                            }

                            grid.GroupDescriptors.Add(grouper);
                            break;
                        case "ColumnWidth":
                            vAttrib = SplitAttribVal(val);

                            if (string.IsNullOrEmpty(vAttrib.Item1) || !vAttrib.Item2.HasValue)
                            {
                                continue;
                            }

                            var cColumn = grid.Columns[vAttrib.Item1];
                            if (cColumn == null)
                            {
                                continue;
                            }

                            // SplitAttribVal parses with the current culture, and SaveGrid wrote
                            // ActualWidth through string concatenation, which also uses it, so
                            // both sides agree while the culture is the same.
                            cColumn.Width = vAttrib.Item2.Value;
                            break;

                        case "ShowGroupPanel":
                            // The whole attribute is one entry, "True" or "False"; text that does
                            // not parse leaves the panel as it is.
                            bool show=false;
                            if (!(bool.TryParse(val, out show)))
                            {
                                continue;
                            }
                            grid.ShowGroupPanel = show;
                            break;

                        case "ExpandedGroups":
                            // Each entry is one group id handed to LoadExpandedGroups.
                            LoadExpandedGroups(grid, val);
                            break;
                    }
                }
            }
            
        }

        /// <summary>
        /// Adds a saved group id to the HeaderMenu held in the grid's Tag, skipping ids already
        /// present; a grid whose Tag is not a HeaderMenu is left alone.
        /// </summary>
        private void LoadExpandedGroups(RadGridView grid, string value)
        {
            if (grid == null || string.IsNullOrWhiteSpace(value) || grid.Tag == null)
            {
                return;
            }

            int groupId;
            // Entries that do not parse as an integer with the current culture are ignored.
            if (!(int.TryParse(value, NumberStyles.Any, NumberFormatInfo.CurrentInfo, out groupId)))
            {
                return;
            }
            var headerMenu = grid.Tag as HeaderMenu;
            // The Contains check keeps each id once in groupsName.
            if (headerMenu==null || headerMenu.groupsName.Contains(groupId))
            {
                return;
            }
            headerMenu.groupsName.Add(groupId);
        }

        /// <summary>
        /// Splits "Name=value" into the name and a parsed double: "Width=120" gives (Width, 120),
        /// while "Width" or "Width=abc" give a null second item. Because empty pieces are removed,
        /// "=5" or "a=b=c" do not split into exactly two parts and return the whole text with null.
        /// </summary>
        private Tuple<string, double?> SplitAttribVal(string value)
        {
            if (value.IndexOf("=") == -1)
            {
                return new Tuple<string, double?>(value, null);
            }
            var array = value.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            
            if (array.Length != 2)
            {
                return new Tuple<string, double?>(value, null);
            }

            double val;
            double? parsed = null;
            // NumberStyles.Any with the current culture, so a comma is read as a decimal mark only
            // in cultures that use one.
            if (double.TryParse(array[1], NumberStyles.Any, CultureInfo.CurrentCulture, out val))
            {
                parsed = val;
            }

            return new Tuple<string, double?>(array[0], parsed);
        }

        public void SaveGrid(RadGridView grid, string parentName)
        {
            // Skips a null grid, a blank parentName, or a grid whose render size is 0 by 0, so the
            // ActualWidth values of a grid that has not been laid out are not stored.
            if (grid == null || (string.IsNullOrWhiteSpace(parentName) || grid.RenderSize.Height == 0 && grid.RenderSize.Width == 0))
            {
                return;
            }

            LoadConfiguration();
            Type objectType = grid.GetType();
            //what we load from config file
            List<string> propertyValues = this.GetConfiguration(objectType);

            // One attribute per configured property name, each value built from scratch, trimmed
            // of separators and written on the grid's tag element.
            foreach (string propertyName in propertyValues)
            {
                string attribVal = string.Empty;
                switch (propertyName)
                {
                    case "IsVisible":
                        foreach (GridViewColumn column in grid.Columns)
                        {
                            if (string.IsNullOrWhiteSpace(column.UniqueName))
                            {
                                continue;
                            }
                            int value = column.IsVisible ? 1 : 0;
                            // Produces e.g. "Name=1;Date=0;" with the trailing separator trimmed
                            // below; columns without a UniqueName are left out because LoadGrid
                            // finds columns by that name.
                            attribVal += column.UniqueName + "=" + value.ToString() + separator;
                        }
                        break;

                    case "DisplayIndex":
                        foreach (GridViewColumn column in grid.Columns)
                        {
                            if (string.IsNullOrWhiteSpace(column.UniqueName))
                            {
                                continue;
                            }
                            attribVal += column.UniqueName + "=" + column.DisplayIndex.ToString()
                                + separator;
                        }
                        break;

                    case "AscendingSort":
                        foreach (Telerik.Windows.Controls.GridView.ColumnSortDescriptor colSortDesc
                            in grid.SortDescriptors)
                        {
                            if (colSortDesc.Column == null)
                            {
                                continue;
                            }
                            // Only names are written; the direction is implied by which attribute
                            // holds the name, and SortDescriptors order is kept.
                            if (colSortDesc.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                            {
                                attribVal += colSortDesc.Column.UniqueName + separator;
                            }
                        }

                        break;

                    case "DescendingSort":
                        foreach (Telerik.Windows.Controls.GridView.ColumnSortDescriptor colSortDesc
                            in grid.SortDescriptors)
                        {
                            if (colSortDesc.Column == null)
                            {
                                continue;
                            }
                            if (colSortDesc.SortDirection == System.ComponentModel.ListSortDirection.Descending)
                            {
                                attribVal += colSortDesc.Column.UniqueName + separator;
                            }
                        }

                        break;
                    case "Group":
                        foreach (ColumnGroupDescriptor group in grid.GroupDescriptors)
                        {
                            if (group.Column == null)
                            {
                                continue;
                            }
                            attribVal += group.Column.UniqueName+"=";
                            if (!group.SortDirection.HasValue)
                            {
                                attribVal+=0;
                            }
                            else
                            {
                                // ListSortDirection.Ascending is 0 and Descending 1, so adding 1
                                // stores 1 or 2 and leaves 0 for no direction, matching LoadGrid's
                                // Group case.
                                attribVal += ((int)(group.SortDirection.Value) + 1);
                            }
                            attribVal += separator;
                        }
                        break;
                    case "ColumnWidth":
                        foreach (GridViewColumn col in grid.Columns)
                        {
                            if (string.IsNullOrWhiteSpace(col.UniqueName))
                            {
                                continue;
                            }
                            // ActualWidth, the rendered width, is saved rather than Width;
                            // concatenation formats the double with the current culture, e.g.
                            // "Name=120.5".
                            attribVal += col.UniqueName + "=" + col.ActualWidth + separator;
                        }
                        break;
                    case "ShowGroupPanel":
                        // bool.ToString gives "True" or "False", which bool.TryParse reads back.
                        attribVal=grid.ShowGroupPanel.ToString();
                        break;
                    case "ExpandedGroups":
                        attribVal = SaveExpandedGroups(grid);
                        break;
                }

                // Trim removes separators at both ends only, so "Name=1;Date=0;" becomes
                // "Name=1;Date=0".
                attribVal = attribVal.Trim(new char[] { separator });
                var parentNode = "//Settings/Store/"+parentName;
                // The tag name is the same on every pass, so a grid with no items returns on the
                // first pass and nothing is written.
                string tagName = GetGridType(grid);
                if (string.IsNullOrWhiteSpace(tagName))
                {
                    return;
                }
                // Stored at //Settings/Store/{parentName}/{item type name}, the path LoadGrid
                // reads; AppendNode creates missing parent levels.
                this.AppendNode(parentNode, tagName, propertyName, attribVal);
            }
            
            this.WriteXmlChanges();
        }

        /// <summary>
        /// Joins the HeaderMenu's group ids with the separator, e.g. ids 4 and 9 give "4;9;" before
        /// SaveGrid trims the end; gives an empty string when the Tag is not a HeaderMenu.
        /// </summary>
        private string SaveExpandedGroups(RadGridView grid)
        {
            if (grid == null || grid.Tag == null)
            {
                return string.Empty;
            }
            var headerMenu = grid.Tag as HeaderMenu;
            if (headerMenu == null)
            {
                return string.Empty;
            }
            string groups = string.Empty;
            foreach (var group in headerMenu.groupsName)
            {
                groups += group.ToString() + separator;
            }
            return groups;
        }

        //retrurns the type of the items of the grid
        public static string GetGridType(RadGridView gView)
        {
            
            // The grid's settings element is named after its first item's short type name, cut at
            // the first underscore, e.g. a type named Visit_3A gives Visit. A null or empty
            // ItemsSource gives null, which both callers treat as nothing to load or save.
            if (gView.ItemsSource == null)
            {
                return null;
            }
            // ItemsSource must implement IEnumerable<object>, i.e. be a sequence of reference
            // types, for this cast to succeed.
            var items = ((IEnumerable<object>)gView.ItemsSource).ToList();
            if (items == null || items.Count < 1)
            {
                return null;
            }

            return items[0].GetType().Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[0];
        }
        public enum MapProvider
        {
            /// <summary>
            /// None is the fallback that SaveQuickView and LoadQuickView get when a stored
            /// MapProvider attribute does not parse.
            /// </summary>
            None,
            OpenStreetMap,
            PtvXServerMap,
            // The telematics map keeps its quick view as the first provider's.
            Provider1 = OpenStreetMap
        }

        /// <summary>
        /// Store in the config file the quickview
        /// </summary>
        /// <param name="quickView">the quick view to save</param>
        /// <param name="mProvider">the map provider</param>
        public void SaveQuickView(MapQuickView quickView, MapProvider mProvider)
        {
            // A null quick view is ignored; unlike the grid and window saves, the property map is
            // not consulted here.
            if (quickView == null)
            {
                return;
            }

            XmlNode quickViewNode = this.xmlDoc.SelectSingleNode("//Settings/Store/QuickViews");

            // Creates Store and QuickViews when missing; the Settings element itself must exist.
            if (quickViewNode == null)
            {
                quickViewNode = this.xmlDoc.CreateElement("QuickViews");
                XmlNode storeNode = this.xmlDoc.SelectSingleNode("//Settings/Store");
                if (storeNode == null)
                {
                    storeNode = this.xmlDoc.CreateElement("Store");
                    this.xmlDoc.SelectSingleNode("//Settings").AppendChild(storeNode);
                }
                storeNode.AppendChild(quickViewNode);
            }

            XmlNode selQuickView = null;
            // Finds the child whose MapProvider attribute parses to mProvider; each child must
            // carry that attribute since its Value is read directly. A value that does not parse
            // leaves map at None, so saving with None reuses such a child.
            foreach (XmlNode children in quickViewNode.ChildNodes)
            {
                MapProvider map = MapProvider.None;
                Enum.TryParse<MapProvider>(children.Attributes["MapProvider"].Value, out map);
                if (map == mProvider)
                {
                    selQuickView = children;
                    break;
                }
            }

            if (selQuickView == null)
            {
                selQuickView = this.xmlDoc.CreateElement("QuickView");
                quickViewNode.AppendChild(selQuickView);
            }

            // Appending an attribute whose name already exists replaces the old one, so re-saving
            // updates MapProvider and Header in place.
            XmlAttribute mapProvider = this.xmlDoc.CreateAttribute("MapProvider");
            mapProvider.Value = mProvider.ToString();
            selQuickView.Attributes.Append(mapProvider);

            XmlAttribute header = this.xmlDoc.CreateAttribute("Header");
            header.Value = quickView.Title;
            selQuickView.Attributes.Append(header);

            // Display services are rewritten before Items.
            this.SaveDisplayServices(selQuickView, quickView);

            XmlNode items = selQuickView.SelectSingleNode("Items");
            if (items == null)
            {
                items = this.xmlDoc.CreateElement("Items");
                selQuickView.AppendChild(items);
            }

            // RemoveAll clears all children and attributes of Items, then one Item per entry is
            // written in list order with Name and ServiceProvider.
            items.RemoveAll();
            foreach (var quickViewItem in quickView.QuickViewItemsList)
            {
                XmlNode itemNode = this.xmlDoc.CreateElement("Item");
                XmlAttribute itemName = this.xmlDoc.CreateAttribute("Name");
                itemName.Value = quickViewItem.ServiceName;
                itemNode.Attributes.Append(itemName);
                XmlAttribute svcProvider = this.xmlDoc.CreateAttribute("ServiceProvider");
                svcProvider.Value = quickViewItem.ServiceProvider.ToString();
                itemNode.Attributes.Append(svcProvider);
                items.AppendChild(itemNode);
            }

            this.WriteXmlChanges();
        }

        /// <summary>
        /// Returns the quick view
        /// </summary>
        /// <param name="mProvider">map provider</param>
        /// <returns>quick view</returns>
        public MapQuickView LoadQuickView(MapProvider mProvider)
        {
            // With no saved quick views, falls back to the DefaultQuickView in Configuration.
            // Otherwise each child matching mProvider adds its items and display services to
            // qView, the Header of the last match becoming the title; no match leaves qView empty
            // and skips the default.
            MapQuickView qView = new MapQuickView();
            XmlNode quickViewNode = this.xmlDoc.SelectSingleNode("//Settings/Store/QuickViews");
            if (quickViewNode == null || quickViewNode.ChildNodes.Count == 0)
            {
                this.LoadDefaultQuickView(qView);
                return qView;
            }

            foreach (XmlNode children in quickViewNode.ChildNodes)
            {
                MapProvider map = MapProvider.None;
                Enum.TryParse<MapProvider>(children.Attributes["MapProvider"].Value, out map);
                if (map != mProvider)
                {
                    continue;
                }

                qView.Title = children.Attributes["Header"].Value;
                XmlNode items = children.SelectSingleNode("Items");
                // The matched child must contain Items and DisplayServices, since both loaders
                // enumerate their children directly.
                this.LoadQuickViewItems(items, qView);
                XmlNode displayService = children.SelectSingleNode("DisplayServices");
                this.LoadDisplayServices(displayService, qView);
            }

            return qView;
        }

        /// <summary>
        /// Reads Header, Items and DefaultDisplayServices of DefaultQuickView in Configuration,
        /// which MergeXmlVersions refreshes from the resource; a missing DefaultQuickView leaves
        /// qView untouched.
        /// </summary>
        private void LoadDefaultQuickView(MapQuickView qView)
        {
            XmlNode defaultQuickView = this.xmlDoc.SelectSingleNode("//Settings/Configuration/DefaultQuickView");
            if (defaultQuickView == null)
            {
                return;
            }

            qView.Title = defaultQuickView.Attributes["Header"].Value;
            XmlNode items = this.xmlDoc.SelectSingleNode("//Settings/Configuration/DefaultQuickView/Items");
            this.LoadQuickViewItems(items, qView);
            XmlNode displayService = this.xmlDoc.SelectSingleNode("//Settings/Configuration/DefaultQuickView/DefaultDisplayServices");
            this.LoadDisplayServices(displayService, qView);
        }

        /// <summary>
        /// Adds one QuickViewItem per child of the Items node, using Name as the service name and
        /// mapping the ServiceProvider text through QuickViewItem.GetServiceProvider; each child
        /// needs both attributes.
        /// </summary>
        private void LoadQuickViewItems(XmlNode quickViewNode, MapQuickView qView)
        {
            foreach (XmlNode itemNode in quickViewNode.ChildNodes)
            {
                if (itemNode is XmlNode == false)
                {
                    continue;
                }

                var item = new QuickViewItem();
                item.ServiceName = itemNode.Attributes["Name"].Value;
                item.ServiceProvider = QuickViewItem.GetServiceProvider(itemNode.Attributes["ServiceProvider"].Value);
                qView.QuickViewItemsList.Add(item);
            }
        }

        /// <summary>
        /// Each child becomes a ServiceProviderItemsList filled by its own LoadFromXmlNode, which
        /// reads the layout SaveDisplayServices writes.
        /// </summary>
        private void LoadDisplayServices(XmlNode displayService, MapQuickView qView)
        {
            foreach (XmlNode itemNode in displayService.ChildNodes)
            {
                ServiceProviderItemsList serviceProviderItemsList = new ServiceProviderItemsList();
                serviceProviderItemsList.LoadFromXmlNode(itemNode);
                qView.ServiceProviderItems.Add(serviceProviderItemsList);
            }
        }

        /// <summary>
        /// Rebuilds DisplayServices from scratch: one DisplayService per provider group with
        /// ServiceProvider and Expanded attributes, and one Service child per service name.
        /// </summary>
        private void SaveDisplayServices(XmlNode quickViewNode, MapQuickView qView)
        {
            XmlNode displayServices = quickViewNode.SelectSingleNode("DisplayServices");
            if (displayServices == null)
            {
                displayServices = this.xmlDoc.CreateElement("DisplayServices");
                quickViewNode.AppendChild(displayServices);
            }

            // RemoveAll drops the previous groups, so providers no longer in the quick view do not
            // remain in the file.
            displayServices.RemoveAll();

            foreach (var serviceProviderItem in qView.ServiceProviderItems)
            {
                XmlNode displayService = this.xmlDoc.CreateElement("DisplayService");

                XmlAttribute serviceProvider = this.xmlDoc.CreateAttribute("ServiceProvider");
                serviceProvider.Value = serviceProviderItem.ServiceProvider.ToString();
                displayService.Attributes.Append(serviceProvider);

                XmlAttribute expanded = this.xmlDoc.CreateAttribute("Expanded");
                // bool.ToString writes "True" or "False".
                expanded.Value = serviceProviderItem.Expanded.ToString();
                displayService.Attributes.Append(expanded);

                displayServices.AppendChild(displayService);

                foreach (var service in serviceProviderItem.ServicesList)
                {
                    XmlNode serviceNode = this.xmlDoc.CreateElement("Service");
                    XmlAttribute serviceName = this.xmlDoc.CreateAttribute("Name");
                    serviceName.Value = service.ServiceName;
                    serviceNode.Attributes.Append(serviceName);
                    displayService.AppendChild(serviceNode);
                }
            }
        }
    }
}
