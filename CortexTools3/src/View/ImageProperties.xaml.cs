using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using System.Globalization;
using Aspen.Mvvm.Domain;


namespace CortexTools3.View
{
    /// <summary>
    /// Image Properties window.
    /// The XML that represents the annotation is converted to a TreeView
    /// one level at a time, and setting the corresponding ListViewItems' correctly.
    /// </summary>
    public partial class ImageProperties : Window
    {
        public Dictionary<string, string> _properNames = null;
        public Dictionary<string, string> ImageNameAndData = null;
        //Dictionary representing image properties, such as capture, decode, etc.
        public Dictionary<string, List<string> > ParsedImageProperties = null;
        // image length
        private decimal _imageLength = 0.0M;
        // image size text
        private static string _imageSizeString = string.Empty;
        // image compression
        private static ImageFormat _imageCompression = ImageFormat.Unknown;
        // image annotation string
        private string _annotation = null;
        // filename displayed on View
        private static string fileNameInView = string.Empty;
        //flag to turn OFF image size field, not part of XML
        private bool hasClearedTree = false;
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageProperties"/> class
        /// and set up a frame with known field names for the data that will be 
        /// contained in annotation.
        /// </summary>
        public ImageProperties()
        {
            InitializeComponent();
            ImageNameAndData = new Dictionary<string, string>();
            ParsedImageProperties = new Dictionary<string, List<string>>();
           
            // A dictionary representing the key-values 
            // to use when putting together the TreeView of image datums.
            _properNames = new Dictionary<string, string>();
            // Keys must be lowercase, as lookups use ToLowerInvariant, and Add throws on a
            // repeated key. Forms like "bright" and "brightness" share one label.
            _properNames.Add("capture", ResourceLibrary.LocalResources.ImagePropertiesRes.capture);
            _properNames.Add("decode", ResourceLibrary.LocalResources.ImagePropertiesRes.decode);
            _properNames.Add("time", ResourceLibrary.LocalResources.ImagePropertiesRes.time);
            _properNames.Add("timelimit", ResourceLibrary.LocalResources.ImagePropertiesRes.timelimit);
            _properNames.Add("illum", ResourceLibrary.LocalResources.ImagePropertiesRes.illum);
            _properNames.Add("exposure", ResourceLibrary.LocalResources.ImagePropertiesRes.exposure);
            _properNames.Add("gain", ResourceLibrary.LocalResources.ImagePropertiesRes.gain);
            _properNames.Add("column", ResourceLibrary.LocalResources.ImagePropertiesRes.column);
            _properNames.Add("global", ResourceLibrary.LocalResources.ImagePropertiesRes.@global);
            _properNames.Add("dc", ResourceLibrary.LocalResources.ImagePropertiesRes.dc);
            _properNames.Add("agc", ResourceLibrary.LocalResources.ImagePropertiesRes.agc);
            _properNames.Add("maxvalues", ResourceLibrary.LocalResources.ImagePropertiesRes.maxvalues);
            _properNames.Add("minvalues", ResourceLibrary.LocalResources.ImagePropertiesRes.minvalues);
            _properNames.Add("field", ResourceLibrary.LocalResources.ImagePropertiesRes.@field);
            _properNames.Add("mid", ResourceLibrary.LocalResources.ImagePropertiesRes.mid);
            _properNames.Add("brightness", ResourceLibrary.LocalResources.ImagePropertiesRes.brightness);
            _properNames.Add("bright", ResourceLibrary.LocalResources.ImagePropertiesRes.brightness);
            _properNames.Add("nextbrightness", ResourceLibrary.LocalResources.ImagePropertiesRes.nextbrightness);
            _properNames.Add("edge", ResourceLibrary.LocalResources.ImagePropertiesRes.edge);
            _properNames.Add("quality_percent", ResourceLibrary.LocalResources.ImagePropertiesRes.quality_percent);
            _properNames.Add("qual", ResourceLibrary.LocalResources.ImagePropertiesRes.quality_percent);
            // LoadAnnotationTree replaces this label with the formatted length whenever that
            // length is non-zero.
            _properNames.Add("size", ResourceLibrary.LocalResources.ImagePropertiesRes.size);
            _properNames.Add("imagewidth", ResourceLibrary.LocalResources.ImagePropertiesRes.imagewidth);
            _properNames.Add("imageheight", ResourceLibrary.LocalResources.ImagePropertiesRes.imageheight);
            _properNames.Add("imagesize", ResourceLibrary.LocalResources.ImagePropertiesRes.imagesize);
            _properNames.Add("decodetime", ResourceLibrary.LocalResources.ImagePropertiesRes.decodetime);
            _properNames.Add("decodestatus", ResourceLibrary.LocalResources.ImagePropertiesRes.decodestatus);
            _properNames.Add("pixels", ResourceLibrary.LocalResources.ImagePropertiesRes.pixels);
            _properNames.Add("width", ResourceLibrary.LocalResources.ImagePropertiesRes.width);
            _properNames.Add("height", ResourceLibrary.LocalResources.ImagePropertiesRes.height);
            _properNames.Add("linedelta", ResourceLibrary.LocalResources.ImagePropertiesRes.linedelta);
            _properNames.Add("x", ResourceLibrary.LocalResources.ImagePropertiesRes.x);
            _properNames.Add("y", ResourceLibrary.LocalResources.ImagePropertiesRes.y);
            _properNames.Add("resolution", ResourceLibrary.LocalResources.ImagePropertiesRes.resolution);
            _properNames.Add("agcmode", ResourceLibrary.LocalResources.ImagePropertiesRes.agcmode);
            _properNames.Add("percentvalue", ResourceLibrary.LocalResources.ImagePropertiesRes.percentvalue);
            _properNames.Add("lastpercentvalue", ResourceLibrary.LocalResources.ImagePropertiesRes.lastpercentvalue);
            _properNames.Add("exposurevalue", ResourceLibrary.LocalResources.ImagePropertiesRes.exposurevalue);
            _properNames.Add("nextexposurevalue", ResourceLibrary.LocalResources.ImagePropertiesRes.nextexposurevalue);
            _properNames.Add("gainvalue", ResourceLibrary.LocalResources.ImagePropertiesRes.gainvalue);
            _properNames.Add("nextgainvalue", ResourceLibrary.LocalResources.ImagePropertiesRes.nextgainvalue);
            _properNames.Add("illumvalue", ResourceLibrary.LocalResources.ImagePropertiesRes.illumvalue);
            _properNames.Add("nextillumvalue", ResourceLibrary.LocalResources.ImagePropertiesRes.nextillumvalue);
            _properNames.Add("lastdecodetimeout", ResourceLibrary.LocalResources.ImagePropertiesRes.lastdecodetimeout);
            _properNames.Add("lastquality", ResourceLibrary.LocalResources.ImagePropertiesRes.lastquality);
            _properNames.Add("lastbrightness", ResourceLibrary.LocalResources.ImagePropertiesRes.lastbrightness);
            _properNames.Add("agcscalepercent", ResourceLibrary.LocalResources.ImagePropertiesRes.agcscalepercent);
            _properNames.Add("decodetimeout", ResourceLibrary.LocalResources.ImagePropertiesRes.decodetimeout);
            _properNames.Add("breakpoint000", ResourceLibrary.LocalResources.ImagePropertiesRes.breakpoint000);
            _properNames.Add("breakpoint020", ResourceLibrary.LocalResources.ImagePropertiesRes.breakpoint020);
            _properNames.Add("breakpoint040", ResourceLibrary.LocalResources.ImagePropertiesRes.breakpoint040);
            _properNames.Add("breakpoint060", ResourceLibrary.LocalResources.ImagePropertiesRes.breakpoint060);
            _properNames.Add("breakpoint080", ResourceLibrary.LocalResources.ImagePropertiesRes.breakpoint080);
            _properNames.Add("breakpoint100", ResourceLibrary.LocalResources.ImagePropertiesRes.breakpoint100);
            _properNames.Add("region", ResourceLibrary.LocalResources.ImagePropertiesRes.region);
            _properNames.Add("bestfield", ResourceLibrary.LocalResources.ImagePropertiesRes.bestfield);
            _properNames.Add("dwoi", ResourceLibrary.LocalResources.ImagePropertiesRes.dwoi);
            _properNames.Add("illumination", ResourceLibrary.LocalResources.ImagePropertiesRes.illumination);
            _properNames.Add("field0", ResourceLibrary.LocalResources.ImagePropertiesRes.field0);
            _properNames.Add("field1", ResourceLibrary.LocalResources.ImagePropertiesRes.field1);
            _properNames.Add("percent", ResourceLibrary.LocalResources.ImagePropertiesRes.percent);
            _properNames.Add("curve0", ResourceLibrary.LocalResources.ImagePropertiesRes.curve0);
            _properNames.Add("curve1", ResourceLibrary.LocalResources.ImagePropertiesRes.curve1);
            _properNames.Add("curve2", ResourceLibrary.LocalResources.ImagePropertiesRes.curve2);
            _properNames.Add("scene", ResourceLibrary.LocalResources.ImagePropertiesRes.scene);
            _properNames.Add("filename", ResourceLibrary.LocalResources.ImagePropertiesRes.filename);
            Left = 0.0;
            // A NaN saved position is reset to 0. Only a positive value is applied, so 0 or a
            // negative coordinate opens at 0.
            if (double.IsNaN(ResourceLibrary.AppSettings.Default.ImagePropertiesLeft))
                ResourceLibrary.AppSettings.Default.ImagePropertiesLeft = 0.0;
            if (ResourceLibrary.AppSettings.Default.ImagePropertiesLeft > 0)
            {
                // initial left position of the window
                Left = ResourceLibrary.AppSettings.Default.ImagePropertiesLeft;
            }
            Top = 0.0;
            // Same rule as for Left.
            if (double.IsNaN(ResourceLibrary.AppSettings.Default.ImagePropertiesTop))
                ResourceLibrary.AppSettings.Default.ImagePropertiesTop = 0.0;
            if (ResourceLibrary.AppSettings.Default.ImagePropertiesTop > 0)
            {
                // initial top position of the window
                Top = ResourceLibrary.AppSettings.Default.ImagePropertiesTop;
            }
        }

        /// <summary>
        /// Get or set the image's annotation
        ///		Set to <see cref="String.Empty" /> to clear the dictionaries.
        /// </summary>
        /// <value>Image annotation XML.</value>
        public string Annotation
        {
            get { return _annotation; }
            set
            {
                // Only the stored string is reset. The tree, the text block and both dictionaries
                // keep what the previous value put there.
                if (string.IsNullOrEmpty(value))
                {
                    _annotation = string.Empty;
                }
                else
                {
                    // get annotation
                    _annotation = value;
                    // Now is this the annotation?
                    if (_annotation.StartsWith("#"))
                    {
                        // yes remove comment
                        _annotation = _annotation.TrimStart('#', ' ');
                    }
                    // Case- and position-sensitive: only text beginning exactly with "<property>"
                    // is parsed as XML. Anything else is shown verbatim.
                    if (_annotation.StartsWith("<property>"))
                    {
                        // show annotation tree view
                        LoadAnnotationTree(_annotation);
                        // make tree visible
                        AnnotationTree.Visibility = Visibility.Visible;
                        AnnotationText.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // show annotation text view
                        AnnotationText.Text = _annotation;
                        // make text visible
                        AnnotationText.Visibility = Visibility.Visible;
                        AnnotationTree.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Get or set the (supposed) image length and set _imageLength.
        /// </summary>
        /// <value>Image length in kilobytes</value>
        public decimal Length
        {
            get { return _imageLength; }
            // Kilobytes. LoadAnnotationTree reads this for the size label, and the Annotation
            // setter calls it, so set Length before Annotation.
            set { _imageLength = value; }
        }

        /// <summary>
        /// Get or set the image's compression and set _imageCompression.
        /// </summary>
        /// <value>Image compression format</value>
        public ImageFormat Compression
        {
            get { return _imageCompression; }
            // Stored in a static field, so setting it on one window changes it for every
            // ImageProperties instance.
            set { _imageCompression = value; }
        }
      
        /// <summary>
        /// Load the annotation tree given an image's annotation.
        /// 
        /// An empty property annotation is flagged by hasClearedTree and not parsed.
        /// </summary>
        /// <param name="annotation">Image's annotation</param>
        public void LoadAnnotationTree(string annotation)
        {
            // Read before the Items.Clear below, so it reflects what the previous load left in the
            // tree.
            bool hasTreeItems = AnnotationTree.Items.Count > 0;
            // Restart the parseable results,
            // despite what the AnnotationTree is showing.
            ParsedImageProperties.Clear();
            
            TreeView tree = AnnotationTree;
            AnnotationTree.Items.Clear();
            bool addImageSize = false;
            // Derive the size of the image from the length passed in.
            string sizeString = string.Format("{0:n2}", _imageLength);

            // Only this exact string counts as empty; "<property> </property>" goes on to be
            // parsed.
            if (annotation == "<property></property>")
            {
                hasClearedTree = true;
                sizeString = string.Format("{0:n2}", 0M);
            } 
            else
            {
                hasClearedTree = false;
            }

            hasTreeItems = hasTreeItems && !hasClearedTree;

            if (sizeString != string.Format("{0:n2}", 0M))
            {
                // Overwrites the shared label table, so an XML node named "size" later shows this
                // formatted length.
                _properNames["size"] = sizeString + " KB";
                _imageSizeString = "Size: " + _properNames["size"];
                sizeString = _imageSizeString;
                addImageSize = true;
            }
            // Make the annotation suitable for XML parsing.
            annotation = annotation.Replace('\r', ' ').Replace('\t', ' ').Replace('#', ' ').Trim();
            // Check to see if the XML is valid before doing the work of creating a tree out of it.
            if (annotation.Length == 0 || hasTreeItems)
            {
                // This return and the two below leave the tree cleared, ParsedImageProperties
                // empty and no size entry added.
                if (annotation.Length == 0)
                    return; // no annotation present
            }
            if (!annotation.StartsWith("<property>"))
            {
                return; // can't parse this!!
            } 
            // Because before we might just have the plain text from the scanner, which ISN'T
            // valid XML so it would cause an exception. Other times there is no annotation 
            else
            {
                // An empty annotation has nothing to parse
                if (hasClearedTree)
                    return; // can't parse this!!
            }

            XmlDocument xDoc = new XmlDocument();
            // LoadXml throws XmlException on malformed markup. Nothing in this method catches it,
            // so it reaches the Annotation setter's caller.
            xDoc.LoadXml(annotation);
            // Clear the annotation tree in case it doesn't have children.
            if (AnnotationTree.Items.Count > 0)
                AnnotationTree.Items.Clear();
            // The root node of the XML is property
            XmlElement property = xDoc.SelectSingleNode("/property") as XmlElement;

            // Iterates every child of property, text nodes included.
            foreach (XmlNode n in property)
            {
                // Which "tab" are we looking at?
                List<string> imageDatums = new List<string>();
                // Only children with at least two child nodes are expanded entry by entry. With
                // one child or none, the else branch takes the text of n as the single datum.
                if (n.ChildNodes.Count > 1)
                {
                    // Go through the second level nodes and process each 
                    // "leaf" of the tree
                    foreach (XmlNode innerNode in n.ChildNodes)
                    {
                        // Lookups use the lowercased XML name. Names missing from _properNames are
                        // shown as written.
                        string properNodeName = (_properNames.ContainsKey(innerNode.Name.ToLowerInvariant())) ? _properNames[innerNode.Name.ToLowerInvariant()] : innerNode.Name;
                        bool isParentNode = false;
                        string regionBreakpointString = string.Empty;
                        string breakpointValueString = string.Empty;
                        int breakpointPercentValue = 0;

                        // True for an empty element or one whose first child has an empty value;
                        // the entry is then labelled from its attribute text. The "decodeSettings"
                        // test compares the raw name case-sensitively, since it has no
                        // _properNames entry.
                        if ((innerNode.FirstChild == null) || (innerNode.FirstChild.Value != null && String.IsNullOrEmpty(innerNode.FirstChild.Value.ToString())))
                        {
                            // Attribute-less XmlNode
                            if (innerNode.FirstChild == null && properNodeName.Equals("decodeSettings"))
                                imageDatums.Add(properNodeName);
                            else
                                imageDatums.Add(FormatXmlAttributeHelper(properNodeName, innerNode));
                        }
                        else
                        {
                            // A null Value means the first child is an element, so innerNode is a
                            // group holding breakpoints.
                            if (innerNode.FirstChild.Value == null)
                            {
                                // We have a grandparent node (not decodeResults) that also doesn't have attributes
                                // These will turn into the nodes that make up the "Breakpoints" tree
                                if (innerNode.ChildNodes.Count == 0)
                                {
                                    continue; // no children, nothing to do
                                }
                                isParentNode = true;
                                string parsedBreakpoints = string.Empty;
                                foreach (XmlNode node in innerNode.ChildNodes)
                                {
                                    string breakpointPercent = node.Name;

                                    // Childless entries whose names do not start with "breakpoint"
                                    // are dropped from the text.
                                    if (node.FirstChild == null)
                                    {
                                        // These breakpoints have attributes and don't have any other children
                                        if (breakpointPercent.ToLowerInvariant().StartsWith("breakpoint"))
                                        {
                                            // A childless breakpoint takes its value from its
                                            // first attribute.
                                            breakpointValueString = node.Attributes[0].Value;
                                            // Values are read as hex: "1A" gives 26, "10" gives 16
                                            // and "FFFFFFFF" gives -1. Anything that fails, such
                                            // as "0x1A" or a value too large for 32 bits, is kept
                                            // as text.
                                            if (int.TryParse(breakpointValueString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out breakpointPercentValue))
                                            {
                                                parsedBreakpoints += string.Format("\t{0}: {1}\n", breakpointPercent, breakpointPercentValue);
                                            }
                                            else
                                            {
                                                parsedBreakpoints = parsedBreakpoints + "\t" + breakpointPercent + ": " + breakpointValueString + "\n";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        string curveValueString = string.Empty;
                                        bool isCurveNode = false;
                                        // This breakpoint has child nodes, which has the breakpoint's curve information
                                        if (node.HasChildNodes && node.ChildNodes.Count > 1)
                                        {
                                            isCurveNode = true;
                                            foreach (XmlNode curveNode in node)
                                            {
                                                breakpointValueString = curveNode.FirstChild.Value;
                                                if (int.TryParse(breakpointValueString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out breakpointPercentValue))
                                                {
                                                    curveValueString += string.Format("\t\t{0}: {1}\n", curveNode.Name, breakpointPercentValue);
                                                }
                                                else
                                                {
                                                    // A non-hex curve value goes into parsedBreakpoints
                                                    // under the breakpoint's name, ahead of the curve
                                                    // block appended below.
                                                    parsedBreakpoints = parsedBreakpoints + "\t" + breakpointPercent + ": " + breakpointValueString + "\n";
                                                }
                                            }
                                            curveValueString += "\n";
                                        }
                                        if (isCurveNode)
                                            parsedBreakpoints = parsedBreakpoints +  "\t" + breakpointPercent + "\n " + curveValueString;
                                        else
                                        {
                                            breakpointValueString = node.FirstChild.Value;
                                            if (int.TryParse(breakpointValueString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out breakpointPercentValue))
                                            {
                                                parsedBreakpoints += string.Format("\t{0}: {1}\n", breakpointPercent, breakpointPercentValue);
                                            }
                                            else
                                            {
                                                parsedBreakpoints = parsedBreakpoints + "\t" + breakpointPercent + ": " + breakpointValueString + "\n";
                                            }
                                        }
                                    }
                                }
                                // Pull out the redundant breakpoint tags
                                regionBreakpointString += parsedBreakpoints;
                            }
                            if (isParentNode)
                            {
                                // Simply add the grandparent node name for now
                                imageDatums.Add(properNodeName += "\n" + regionBreakpointString);
                            }
                            else
                            {
                                breakpointValueString = innerNode.FirstChild.Value;
                                if (int.TryParse(breakpointValueString, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out breakpointPercentValue))
                                {
                                    // No attributes and no child nodes, just add formatted string
                                    imageDatums.Add(string.Format("{0}: {1}", properNodeName, breakpointPercentValue));
                                }
                                else
                                {
                                    // No attributes and no child nodes, just add formatted string
                                    imageDatums.Add(properNodeName + ": " + breakpointValueString);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The Property ONLY contains one piece of data, or none
                    imageDatums.Add(n.InnerText);
                }
                string nodeName = (_properNames.ContainsKey(n.Name.ToLowerInvariant())) ? _properNames[n.Name.ToLowerInvariant()] : n.Name;
                // "=\"" in OuterXml finds an attribute anywhere in the subtree, not only on n. A
                // label already in ParsedImageProperties is also extended with attribute text; if
                // it still collides, the later entry replaces the earlier one.
                if (n.OuterXml.Contains("=\"") || ParsedImageProperties.ContainsKey(nodeName))
                {
                    // The nodeName has a Attribute with = sign
                    // OR
                    // We've already encountered this Attribute key
                    // Make sure the & or " sign isn't still in the node name
                    // This operation also adds the attribute name to the node name
                    // and appends all other attributes (we assume there is only one)
                    try
                    {
                        // Labels containing "Curve" (case-sensitive) keep their name unchanged.
                        if (!nodeName.Contains("Curve"))
                        {
                            // If formatting throws, the node is left out of ParsedImageProperties
                            // only. AddNode below still draws it from the XML.
                            nodeName = FormatXmlAttributeHelper(nodeName, n);
                        }
                    }
                    catch (Exception)
                    {
                        //we have anomalies with received decodeResults structure and internal structure
                        continue;
                    }
                }

                // If the tab name is decodeResults (as opposed to decodeTimeout, etc.)
                // lose the list label
                if (imageDatums.Count.Equals(1))
                {
                    // Convert the hex value to decimal.
                    string imageDatum = imageDatums.FirstOrDefault();
                    // Compared with the localized labels; width and height are stored as read,
                    // without hex conversion. A label extended with attribute text no longer
                    // matches.
                    if (nodeName == ResourceLibrary.LocalResources.ImagePropertiesRes.imagewidth || nodeName == ResourceLibrary.LocalResources.ImagePropertiesRes.imageheight)
                    {
                        ParsedImageProperties[nodeName] = imageDatums;
                        continue;
                    }
                    int res = 0;
                    // Only a raw single value converts, e.g. "1F4" becomes "500". Formatted
                    // entries like "Gain: 26" fail the parse and stay as they are.
                    if (int.TryParse(imageDatum, NumberStyles.HexNumber,
                                CultureInfo.InvariantCulture, out res))
                        imageDatums[0] = res.ToString();
                }

                ParsedImageProperties[nodeName] = imageDatums;

            }

            // The visible tree is built again from the XML, independently of
            // ParsedImageProperties.
            AddNode(property, null);

            // Added last, so after a full parse the size is always the final top-level entry.
            TreeViewItem sizeEntry = new TreeViewItem();
            // If this load had no non-zero size, the header is empty rather than the size of an
            // earlier image.
            sizeEntry.Header = (addImageSize) ? sizeString : string.Empty;
            AnnotationTree.Items.Add(sizeEntry);

        }

        private string FormatXmlAttributeHelper(string properNodeName, XmlNode node)
        {
            // Uses the second space-separated token up to '>', with quotes removed: <capture
            // mode="fast"> gives "Capture mode fast". Only the first attribute counts, and a value
            // containing a space is cut there.
            string[] brokenSplit = node.OuterXml.Split(' ');
            string valueString = "";
            if (brokenSplit.Count() > 1)
            {
                valueString = brokenSplit[1].Split('>').First().Replace("\"", "");
            }
            else
            {
                // With no space in OuterXml, the start tag itself is appended, e.g. "<capture".
                valueString = brokenSplit[0].Split('>').First().Replace("\"", "");
            }
            // We don't want the = sign if the Node key is "value" 
            if (!valueString.Contains("value"))
            {
                // The '=' is kept whenever the token contains "value", including names like
                // exposurevalue: value="1A" stays "value=1A".
                valueString = valueString.Replace("=", " ");
            }
            properNodeName = properNodeName + " " + valueString;
            return properNodeName;
        }

        /// <summary>
        /// Add a node to the AnnotationTree using the image information.
        /// Called recursively.
        /// </summary>
        /// <param name="node">Current node to add</param>
        /// <param name="treeNode">Parent tree node</param>
        public void AddNode(XmlNode node, TreeViewItem treeNode)
        {
            // go through each node
            foreach (XmlNode childNode in node.ChildNodes)
            {
                // if this node has no children, then
                // it's a child tree node
                if (!childNode.HasChildNodes)
                {
                }
                else {
                    // otherwise this is a parent node
                    // so add as a parent node
                    TreeViewItem parentNode = new TreeViewItem();
                    // Only nodes with children get an item. A text node ends up in its parent's
                    // header, and an empty element is not shown. Unknown names return empty and
                    // fall back to the raw name.
                    string nodeString = GetTreeNodeText(childNode);
                    // The second GetTreeNodeText call adds nothing new, since ImageNameAndData
                    // inserts are guarded by ContainsKey.
                    if (nodeString != string.Empty)
                        parentNode.Header = GetTreeNodeText(childNode);
                    else
                        parentNode.Header = childNode.Name;
                   
                    // is this the root node?
                    if (treeNode == null)
                    {
                        // yes so add as top-level tree node
                        AnnotationTree.Items.Add(parentNode);
                    }
                    else
                    {
                        // no so add new node to current tree node
                        treeNode.Items.Add(parentNode);
                    }
                    // do we have child nodes ourselves?
                    if (childNode.HasChildNodes)
                    {
                        // yes so go do them as well
                        AddNode(childNode, parentNode);
                    }
                    // Set after the children are added; every group opens expanded.
                    parentNode.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Handles the Closing event of the Window control.
        /// Save the image properties window's current position. (Left, Top).
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saved only on close. The constructor restores a coordinate only when it is positive.
            ResourceLibrary.AppSettings.Default.ImagePropertiesLeft = Left;
            ResourceLibrary.AppSettings.Default.ImagePropertiesTop = Top;
            ResourceLibrary.AppSettings.Default.Save();
        }
        /// <summary>
        /// Handles the Click event of the OkButton control.
        /// Simply makes the window invisible.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Hiding keeps this instance and its data for reuse. Window_Closing does not run, so
            // OK does not save the position.
            this.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Gets the TreeViewItem's text.
        /// </summary>
        /// <param name="xmlNode">An XmlNode.</param>
        /// <returns>The TreeViewitem's text</returns>
        private string GetTreeNodeText(XmlNode xmlNode)
        {
            StringBuilder b = new StringBuilder();
            
            // if the node has no known proper name then simply exit
            string localStr = (_properNames.ContainsKey(xmlNode.Name.ToLowerInvariant())) ? "" : xmlNode.Name.ToLowerInvariant();
            // Names without a _properNames entry return empty here.
            if (localStr != String.Empty)
            {
                return string.Empty;
            }
            b.Append((_properNames.ContainsKey(xmlNode.Name.ToLowerInvariant())) ? _properNames[xmlNode.Name.ToLowerInvariant()] : xmlNode.InnerText);

            // Only the first attribute's value is appended.
            if (xmlNode.Attributes.Count > 0)
            {
                b.Append(" ");
                // get attribute and append it
                b.Append(xmlNode.Attributes[0].Value);
            }
            bool addNodeText = true;

            b.Append(": ");
            int res = 0;
            // Convert hex to dec, only dealing with hex values 
            try
            {
                // InnerText joins all descendant text, so a group whose leaves read "1" and "2"
                // parses as 0x12 = 18.
                if (int.TryParse(xmlNode.InnerText, NumberStyles.AllowHexSpecifier,
                                 CultureInfo.InvariantCulture, out res))
                {

                    b.Append(Convert.ToInt32(xmlNode.InnerText, 16));
                    // Spaces are removed and the text split on ':', so "Gain value: 26" gives "26"
                    // at index 1. A ':' in the label or attribute shifts the value.
                    string[] converted = b.ToString().Replace(" ", "").Split(':');

                    // Add the image data to the dictionary
                    if (!ImageNameAndData.ContainsKey(xmlNode.Name.ToLowerInvariant()))
                    {
                        ImageNameAndData.Add(xmlNode.Name.ToLowerInvariant(), converted[1]);
                    }


                }
            }
            catch (FormatException) { }

            return b.ToString();
        }
        /// <summary>
        /// Determines whether an XmlNode is a grandparent of another node.
        /// </summary>
        /// <param name="xmlNode">The XML node to check</param>
        /// <returns>Indication of whether or not the node is a grandparent node.</returns>
        private bool IsGrandparentNode(XmlNode xmlNode)
        {
            foreach (XmlNode child in xmlNode.ChildNodes)
            {
                if (child.ChildNodes.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
