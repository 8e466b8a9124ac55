/*
 * Holds the add-in's user settings as one XML-serializable object: recent file paths, XSL
 * transform paths, prompt and log flags, mapping-table column rules and per-feature-type default
 * symbology lists. Each property wraps a private field whose initializer supplies its default, and
 * the ComponentModel attributes label and group the properties for a property grid. Scalar
 * properties have setters, but the list properties expose only getters, so XmlSerializer and
 * callers change the existing list instances in place. GetDefaultSymbology maps a feature-type
 * string to one of the four symbology lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Bentley.Xfm.SymbologyIntegrator {
    /// <summary>Settings of this add-in.</summary>
    [Serializable()]
    public class Settings {
        #region Private Variables

        /// <summary>
        /// Defaults to false; it is the only flag here without an initializer.
        /// </summary>
        private bool suppressLogFile;
        /// <summary>
        /// Path and name fields start as empty strings rather than null, so a fresh Settings
        /// returns "" until a value is set or loaded, and an XML document that omits an element
        /// leaves that initial value in place.
        /// </summary>
        private string lastMappingFile = string.Empty;
        private string lastInputXfmFile = string.Empty;
        private string lastOutputXfmFile = string.Empty;
        private string lastDynamicFeatureScoringFile = string.Empty;
        private string lastImportFile = string.Empty;
        private string lastExportFile = string.Empty;
        private string esriTransform = string.Empty;
        private string placeMethodsTransform = string.Empty;
        /// <summary>
        /// These three prompt flags and useDefaultSymbology default to true, which a newly
        /// constructed or partly loaded Settings keeps.
        /// </summary>
        private bool askToOpenLogFile = true;
        private bool confirmExit = true;
        private bool warnOnOverwrite = true;
        private string worksheetName = string.Empty;
        private string baseField = string.Empty;
        /// <summary>
        /// Created once with the object and never replaced, since RequiredFields has no setter;
        /// loading from XML adds to this same list.
        /// </summary>
        private List<string> requiredFields = new List<string>();
        private string featureSymbologyPrefix = string.Empty;
        private string textSymbologyPrefix = string.Empty;
        private bool useDefaultSymbology = true;
        /// <summary>
        /// The four default symbology lists follow the same pattern: one instance per Settings,
        /// exposed by reference and picked by GetDefaultSymbology.
        /// </summary>
        private List<Symbology> defaultCellSymbology = new List<Symbology>();
        private List<Symbology> defaultLinestringSymbology = new List<Symbology>();
        private List<Symbology> defaultPolygonSymbology = new List<Symbology>();
        private List<Symbology> defaultTextSymbology = new List<Symbology>();

        #endregion

        #region Constructors

        /// <summary>The default constructor.</summary>
        public Settings() {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The attributes on each property set the label, group and help text a property grid
        /// shows; the Category string decides which settings appear together, so changing it moves
        /// the property to another group.
        /// </summary>
        [DisplayName("Last loaded mapping file")]
        [Category("Application Settings")]
        [Description("Full path and file name to the last mapping file loaded.")]
        [Browsable(true)]
        [Bindable(true)]
        public string LastMappingFile {
            get { return lastMappingFile; }
            set { lastMappingFile = value; }
        }

        [DisplayName("Last loaded input XFM project file")]
        [Category("Application Settings")]
        [Description("Full path and file name to the last XFM project file loaded.")]
        [Browsable(true)]
        [Bindable(true)]
        public string LastInputXfmFile {
            get { return lastInputXfmFile; }
            set { lastInputXfmFile = value; }
        }

        [DisplayName("Last set output XFM project file")]
        [Category("Application Settings")]
        [Description("Full path and file name to the last output XFM project file set.")]
        [Browsable(true)]
        [Bindable(true)]
        public string LastOutputXfmFile {
            get { return lastOutputXfmFile; }
            set { lastOutputXfmFile = value; }
        }

        [DisplayName("Output file")]
        [Category("Dynamic Feature Scoring Rules")]
        [Description("Full path and file name to the last Dynamic Feature Scoring Rules XML file set.")]
        [Browsable(true)]
        [Bindable(true)]
        public string LastDynamicFeatureScoringFile {
            get { return lastDynamicFeatureScoringFile; }
            set { lastDynamicFeatureScoringFile = value; }
        }

        [DisplayName("Last set ESRI Workspace file")]
        [Category("Translate SDSFIE Settings")]
        [Description("Full path and file name to the last ESRI Workspace file set.")]
        [Browsable(true)]
        [Bindable(true)]
        public string LastImportFile {
            get { return lastImportFile; }
            set { lastImportFile = value; }
        }

        [DisplayName("Last Bentley XFM file to created from ESRI Workspace")]
        [Category("Translate SDSFIE Settings")]
        [Description("Full path and file name to the last Bentley XFM file set.")]
        [Browsable(true)]
        [Bindable(true)]
        public string LastExportFile {
            get { return lastExportFile; }
            set { lastExportFile = value; }
        }

        /// <summary>
        /// Only the path of the XSL file is stored; the file is not opened or checked here, so any
        /// string, including an empty one, is accepted.
        /// </summary>
        [DisplayName("ESRI Workspace XML transform")]
        [Category("Translate SDSFIE Settings")]
        [Description("Full path and file name to the ESRI Workspace XML transform XSL file.")]
        [Browsable(true)]
        [Bindable(true)]
        public string EsriTransform {
            get { return esriTransform; }
            set { esriTransform = value; }
        }

        [DisplayName("Bentley XFM placement methods transform")]
        [Category("Translate SDSFIE Settings")]
        [Description("Full path and file name to the Bentley XFM placement methods transform XSL file.")]
        [Browsable(true)]
        [Bindable(true)]
        public string PlaceMethodsTransform {
            get { return placeMethodsTransform; }
            set { placeMethodsTransform = value; }
        }

        [DisplayName("Ask to open log file")]
        [Category("Application Settings")]
        [Description("Ask to open the log file when processing is complete.")]
        [Browsable(true)]
        [Bindable(true)]
        public bool AskToOpenLogFile {
            get { return askToOpenLogFile; }
            set { askToOpenLogFile = value; }
        }

        /// <summary>
        /// Independent of AskToOpenLogFile: both flags can be true at once, and nothing in this
        /// class reconciles them.
        /// </summary>
        [DisplayName("Suppress log file creation")]
        [Category("Application Settings")]
        [Description("Suppress the creation of the log file when processing is complete.")]
        [Browsable(true)]
        [Bindable(true)]
        public bool SuppressLogFile {
            get { return suppressLogFile; }
            set { suppressLogFile = value; }
        }

        [DisplayName("Confirm exit")]
        [Category("Application Settings")]
        [Description("Ask to confirm exiting the program when the window is closed or 'Exit' is selected form the menu.")]
        [Browsable(true)]
        [Bindable(true)]
        public bool ConfirmExit {
            get { return confirmExit; }
            set { confirmExit = value; }
        }

        [DisplayName("Warn on overwrite")]
        [Category("Application Settings")]
        [Description("Ask to confirm overwriting existing files.")]
        [Browsable(true)]
        [Bindable(true)]
        public bool WarnOnOverwrite {
            get { return warnOnOverwrite; }
            set { warnOnOverwrite = value; }
        }

        /// <summary>
        /// Stored as given, with no trimming or check that the worksheet exists.
        /// </summary>
        [DisplayName("Excel worksheet name")]
        [Category("Application Settings")]
        [Description("Excel worksheet name containing mapping table.")]
        [Browsable(true)]
        [Bindable(true)]
        public string WorksheetName {
            get { return worksheetName; }
            set { worksheetName = value; }
        }

        /// <summary>
        /// An empty value is accepted, and nothing here requires it to appear in RequiredFields.
        /// </summary>
        [DisplayName("Base field")]
        [Category("Mapping Settings")]
        [Description("First field name that is used to establish the column header row.")]
        [Browsable(true)]
        [Bindable(true)]
        public string BaseField {
            get { return baseField; }
            set { baseField = value; }
        }

        /// <summary>
        /// XmlArray and XmlArrayItem shape the XML as one RequiredFields element holding a Field
        /// element per entry; the Editor attribute names the designer's string collection editor by
        /// its assembly-qualified type name.
        /// </summary>
        [DisplayName("Required fields")]
        [Category("Mapping Settings")]
        [Description("List of fields (columns) required to be present in the mapping table.")]
        [Browsable(true)]
        [Bindable(true)]
        [XmlArray(ElementName = "RequiredFields"), XmlArrayItem(ElementName = "Field", Type = typeof(string))]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        public List<string> RequiredFields {
            // Getter only: XmlSerializer can still load this property because it adds items to the
            // list returned here rather than assigning a new one, so loading into a Settings whose
            // list already has entries keeps them and appends the loaded ones after.
            get { return requiredFields; }
        }

        /// <summary>
        /// The two prefixes are plain strings; nothing here stops them from being empty or equal to
        /// each other.
        /// </summary>
        [DisplayName("Feature symbology prefix")]
        [Category("Mapping Settings")]
        [Description("String prefix used to designate feature symbology in mapping table.")]
        [Browsable(true)]
        [Bindable(true)]
        public string FeatureSymbologyPrefix {
            get { return featureSymbologyPrefix; }
            set { featureSymbologyPrefix = value; }
        }

        [DisplayName("Text symbology prefix")]
        [Category("Mapping Settings")]
        [Description("String prefix used to designate text symbology in mapping table.")]
        [Browsable(true)]
        [Bindable(true)]
        public string TextSymbologyPrefix {
            get { return textSymbologyPrefix; }
            set { textSymbologyPrefix = value; }
        }

        /// <summary>
        /// Stored only; GetDefaultSymbology returns the lists whatever this flag holds, so
        /// honouring it is left to the code that applies the defaults.
        /// </summary>
        [DisplayName("Use default symbology")]
        [Category("Mapping Settings")]
        [Description("If set to true, default symbology values specified in the settings are applied per feature type before mapping values.")]
        [Browsable(true)]
        [Bindable(true)]
        public bool UseDefaultSymbology {
            get { return useDefaultSymbology; }
            set { useDefaultSymbology = value; }
        }

        /// <summary>
        /// Without XmlArray attributes, each symbology list is written under its property name with
        /// one element per Symbology, whose key and value appear as attributes.
        /// </summary>
        [DisplayName("Default point-cell symbology")]
        [Category("Mapping Settings")]
        [Description("Default point-cell symbology values to be applied for this feature type before mapping values. The 'Use default symbology' setting must be true.")]
        [Browsable(true)]
        [Bindable(true)]
        [Editor(typeof(SymbologyCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<Symbology> DefaultCellSymbology {
            // Returns the live list, so items a caller adds or removes change the stored settings
            // directly.
            get { return defaultCellSymbology; }
        }

        [DisplayName("Default linestring/curve symbology")]
        [Category("Mapping Settings")]
        [Description("Default linestring/curve symbology values to be applied for this feature type before mapping values. The 'Use default symbology' setting must be true.")]
        [Browsable(true)]
        [Bindable(true)]
        [Editor(typeof(SymbologyCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<Symbology> DefaultLinestringSymbology {
            get { return defaultLinestringSymbology; }
        }

        [DisplayName("Default polygon symbology")]
        [Category("Mapping Settings")]
        [Description("Default polygon symbology values to be applied for this feature type before mapping values. The 'Use default symbology' setting must be true.")]
        [Browsable(true)]
        [Bindable(true)]
        [Editor(typeof(SymbologyCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<Symbology> DefaultPolygonSymbology {
            get { return defaultPolygonSymbology; }
        }

        [DisplayName("Default text symbology")]
        [Category("Mapping Settings")]
        [Description("Default test symbology values to be applied for this feature type before mapping values. The 'Use default symbology' setting must be true.")]
        [Browsable(true)]
        [Bindable(true)]
        [Editor(typeof(SymbologyCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<Symbology> DefaultTextSymbology {
            get { return defaultTextSymbology; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the list of default symbology based on the featureType.
        /// </summary>
        /// <param name="featureType">The feature type to lookup default symbology.</param>
        /// <returns>The default symbology for the given feature type.</returns>
        public List<Symbology> GetDefaultSymbology(string featureType) {
            // This fresh empty list is the result for any feature type that matches no case,
            // including null, so the method never returns null.
            List<Symbology> symbologyList = new List<Symbology>();
            // Matching is exact and case-sensitive: "Polygon" or "polygon " with a trailing space
            // fall through to the empty list.
            switch (featureType) {
                case "linestring/curve":
                    // Each match returns the stored list itself rather than a copy, so adding to
                    // the result changes the settings, while items added to the unmatched result
                    // go to a throwaway list.
                    symbologyList = this.DefaultLinestringSymbology;
                    break;
                case "point-cell":
                    symbologyList = this.DefaultCellSymbology;
                    break;
                case "polygon":
                    symbologyList = this.DefaultPolygonSymbology;
                    break;
                // Both labels share the text defaults: GetDefaultSymbology("text") and
                // GetDefaultSymbology("point-text") return the same list instance.
                case "point-text":
                case "text":
                    symbologyList = this.DefaultTextSymbology;
                    break;
            }

            return symbologyList;
        }
        #endregion
    }
}
