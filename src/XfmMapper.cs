/*
 * Merges symbology from an Excel mapping into an XFM project. Process loads the project and the
 * mapping, and MapSymbology rewrites the Symbology of each mapped feature and of its text and text
 * leader features. The project is then saved to the output path, and a feature scoring document is
 * written to the settings file. Values come row by row from the mapping through
 * GetSymbologyElement, and rows with criteria get criteria elements built by
 * GetCompareCriteriaElement or GetCriteriaElement. These gather in criteriaList and are appended
 * to the project only after every feature is handled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace Bentley.Xfm.SymbologyIntegrator
{
    /// <summary>
    /// Messages go to the inherited log, and the logs of XfmProject and ExcelMapping are copied
    /// into it after each load.
    /// </summary>
    public class XfmMapper : SimpleStringBuilderLog
    {
        private string xfmProjectFile;
        private string xfmProjectFileOut;
        private string excelMappingFile;

        /// <summary>
        /// Names that contain this text, ignoring case, mark collection features, which
        /// MapSymbology skips. GetCompareCriteriaElement appends it to a feature name to find that
        /// feature's collection.
        /// </summary>
        private string featureCollectionIdentifier = "_Collection";

        private XfmProject xfmProject;
        private ExcelMapping excelMapping;

        /// <summary>
        /// Criteria XElements gathered from the rows of every mapped feature. Nothing checks for
        /// duplicates, so the same criteria on several rows is added once per row.
        /// </summary>
        private ArrayList criteriaList;

        private Settings settings;

        public XfmMapper()
            : base()
        {
            LogWriteLine("XFM Symbology Integrator Log");
            LogWriteLine("--------------------------------------------------------------------------------");
            criteriaList = new ArrayList();
        }

        /// <summary>
        /// Only stores the paths and settings; nothing is read until Process runs, and the
        /// parameterless constructor writes the log header first.
        /// </summary>
        public XfmMapper(string inputXfmFile, string outputXfmFile, string mappingFile, Settings settingsToUse)
            : this()
        {
            xfmProjectFile = inputXfmFile;
            xfmProjectFileOut = outputXfmFile;
            excelMappingFile = mappingFile;

            settings = settingsToUse;
        }

        public void Export()
        {
            xfmProject = XfmProject.Load(xfmProjectFile);

            IEnumerable<XElement> elements = xfmProject.FeatureElements;
            foreach (XElement element in elements)
            {
                string featureName = element.Attribute("name").Value;
                string featureType = element.Attribute("type").Value;
                string symInfo = string.Empty;
                if (element.Element("Symbology") != null)
                {
                    XElement symbologyElement = new XElement(element.Element("Symbology"));
                    IEnumerable<XElement> symElements = symbologyElement.Elements();
                    foreach (XElement symElement in symElements)
                    {
                        symInfo += symElement.Name + " ";
                    }
                }
            }
        }

        /// <summary>
        /// The signature fits a BackgroundWorker DoWork handler. The steps depend on this order:
        /// project and mapping are loaded before MapSymbology, the output is saved after the
        /// criteria are added, and the scoring document reads the same loaded project and mapping.
        /// </summary>
        public void Process(object sender, DoWorkEventArgs e)
        {
            // Load returns null when the input file does not exist, and reading Log on the next
            // line then throws.
            xfmProject = XfmProject.Load(xfmProjectFile);
            LogWriteLine(xfmProject.Log.ToString());

            excelMapping = new ExcelMapping();
            excelMapping.Load(excelMappingFile, settings);
            LogWriteLine(excelMapping.Log.ToString());

            MapSymbology();

            xfmProject.SaveAs(xfmProjectFileOut);
            // Written to the file named by settings.LastDynamicFeatureScoringFile, separate from
            // the XFM output.
            XDocument fscDoc = GetDynamicFeatureScoring();
            fscDoc.Save(settings.LastDynamicFeatureScoringFile);
        }

        #region Private Methods

        /// <summary>
        /// Builds a Rule of type cexpr whose text calls XFMCompareElementLevelName with the level
        /// in quotes. For level Roads the text is XFMCompareElementLevelName("Roads"). Its score of
        /// 100 equals the minScore set in GetDynamicFeatureScoring.
        /// </summary>
        private static XElement BuildDynamicFeatureRule(string featureLevel)
        {
            XElement rule = new XElement("Rule");
            rule.Add(new XAttribute("type", "cexpr"));
            rule.Add(new XAttribute("score", "100"));
            rule.Value = string.Format("XFMCompareElementLevelName(\"{0}\")", featureLevel);
            return rule;
        }

        /// <summary>
        /// Map symbology information from Excel document to XFM project document.
        /// </summary>
        private void MapSymbology()
        {
            // FeatureElements returns feature elements at any depth. Nested text and text leader
            // features therefore also pass through this loop on their own and are logged when they
            // are not in the mapping.
            IEnumerable<XElement> elements = xfmProject.FeatureElements;
            foreach (XElement element in elements)
            {
                string featureName = element.Attribute("name").Value;
                string featureType = element.Attribute("type").Value;

                // Collection features are skipped here; their properties are only consulted when
                // criteria are resolved.
                if (!featureName.ToLower().Contains(featureCollectionIdentifier.ToLower()))
                {
                    #region Feature Proper

                    if (excelMapping.IsFeatureInMapping(featureName, featureType))
                    {
                        // The rows for this feature. The same rows drive the feature, text and
                        // text leader symbology and the criteria below.
                        ArrayList symbologyInfo = excelMapping.GetFeatureSymbology(featureName, featureType);

                        if (element.Element("Symbology") != null)
                        {
                            // GetSymbologyElement empties and refills the copy it is given.
                            // ReplaceNodes then swaps the original's children for the result, so
                            // the Symbology element stays in place. A feature without Symbology
                            // keeps its symbology unchanged, but its text features and criteria
                            // are still processed.
                            XElement symbologyElement = new XElement(element.Element("Symbology"));
                            symbologyElement = GetSymbologyElement(symbologyElement, symbologyInfo, featureName, featureType, settings.FeatureSymbologyPrefix);

                            element.Element("Symbology").ReplaceNodes(symbologyElement.Elements());
                        }

                        #region Text Feature

                        string textFeatureName = featureName + "Text";

                        // Only the first child feature is checked, and its name must equal the
                        // feature name plus Text, ignoring case; for Pipe that is PipeText. That
                        // feature must have a Symbology element, or copying it throws.
                        XElement textFeatureElement = element.Element("feature");
                        if (textFeatureElement != null && textFeatureElement.Attribute("name").Value.ToLower() == textFeatureName.ToLower())
                        {
                            XElement symbologyElement = new XElement(textFeatureElement.Element("Symbology"));
                            // Unlike the main feature, the old Symbology is removed and the
                            // rebuilt one is added, so it ends up as the last child. Text
                            // symbology reads mapping columns with the text prefix.
                            textFeatureElement.Element("Symbology").Remove();
                            symbologyElement = GetSymbologyElement(symbologyElement, symbologyInfo, featureName, featureType, settings.TextSymbologyPrefix);
                            textFeatureElement.Add(symbologyElement);

                            string textLeaderFeatureName = featureName + "TextLeader";
                            // Only the first feature child of the text feature is checked, and its
                            // name must be the feature name plus TextLeader. It gets the same
                            // text-prefixed symbology.
                            XElement textLeaderFeatureElement = textFeatureElement.Element("feature");
                            if (textLeaderFeatureElement != null && textLeaderFeatureElement.Attribute("name").Value.ToLower() == textLeaderFeatureName.ToLower())
                            {
                                symbologyElement = new XElement(textLeaderFeatureElement.Element("Symbology"));
                                textLeaderFeatureElement.Element("Symbology").Remove();
                                symbologyElement = GetSymbologyElement(symbologyElement, symbologyInfo, featureName, featureType, settings.TextSymbologyPrefix);
                                textLeaderFeatureElement.Add(symbologyElement);
                            }
                            else
                            {
                                LogWriteLine(string.Format("Text Leader Feature '{0}' for '{1}:{2}' not found in XFM project file.", textLeaderFeatureName, featureName, featureType));
                            }
                        }
                        else
                        {
                            LogWriteLine(string.Format("Text Feature '{0}' for '{1}:{2}' not found in XFM project file.", textFeatureName, featureName, featureType));
                        }

                        #endregion

                        #region Add Criterias in the XFM

                        // Add Criterias in the XFM
                        foreach (DataRow symbologyRow in symbologyInfo)
                        {
                            // Criteria are built here from the same rows as in
                            // GetSymbologyElement, so they carry the same names as the useCriteria
                            // attributes set there. The Feature Criteria column wins; name and
                            // expression are used only when it is empty and both are filled.
                            string criteria = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Criteria");
                            if (!string.IsNullOrEmpty(criteria))
                            {
                                XElement criteriaElement = GetCompareCriteriaElement(featureName, featureType, criteria);
                                // Null when none of the properties in the criteria exists on the
                                // feature or its collection; those properties are only logged.
                                if (criteriaElement != null)
                                {
                                    criteriaList.Add(criteriaElement);
                                }
                            }
                            else
                            {
                                string criteriaName = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Criteria Name");
                                string criteriaExpression = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Criteria Expression");

                                if (!string.IsNullOrEmpty(criteriaName) && !string.IsNullOrEmpty(criteriaExpression))
                                {
                                    XElement criteriaElement = GetCriteriaElement(criteriaName, criteriaExpression);
                                    if (criteriaElement != null)
                                    {
                                        criteriaList.Add(criteriaElement);
                                    }
                                }
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        LogWriteLine(string.Format("Feature '{0}:{1}' in XFM not found in mapping file.", featureName, featureType));
                    }

                    #endregion
                }
            }

            // AddCriteria needs a Criterias element under Workspace.
            foreach (XElement c in criteriaList)
            {
                xfmProject.AddCriteria(c);
            }
        }

        /// <summary>
        /// Rebuilds a Symbology element from tempSymbologyElement, a copy of its old children,
        /// after emptying it. Children come out in their original order. Each child expands into
        /// one element per row that has both a value and criteria, followed by at most one default.
        /// symbologyType is the column prefix: if it were Text, child Color would read column
        /// TextColor.
        /// </summary>
        private XElement GetSymbologyElement(XElement symbologyElement, ArrayList symbologyInfo, string featureName, string featureType, string symbologyType)
        {
            // The xml element to send to the calling procedure.
            var tempSymbologyElement = new XElement(symbologyElement);

            // need to remove all the child nodes from the symbologyElement which is  just a copy of the original XML Element 
            // in memory.
            symbologyElement.RemoveNodes();

            #region Default Symbology
            // Defaults for the feature type overwrite matching children in the copy, so mapping
            // values below still override them. Keys with no matching child are ignored.
            if (settings.UseDefaultSymbology)
            {
                List<Symbology> defaultSymObjList = settings.GetDefaultSymbology(featureType);
                foreach (Symbology s in defaultSymObjList)
                {
                    var node = tempSymbologyElement.Element(s.Key);
                    if (node != null)
                    {
                        node.Value = s.Value;
                    }
                }
            }

            #endregion

            foreach (XElement symbologyChild in tempSymbologyElement.Elements())
            {
                XElement defaultXElement = null;
                string symbologyName = symbologyChild.Name.ToString();

                foreach (DataRow symbologyRow in symbologyInfo)
                {
                    // The answer depends only on the column, so it is the same for every row. An
                    // undefined column keeps one copy of the child, since the Any check blocks
                    // repeats. A defined column that is empty on every row adds nothing, so that
                    // child is dropped. When symbologyInfo is empty, every child is dropped.
                    if (excelMapping.IsFieldDefined(symbologyType + symbologyName))
                    {
                        string symbologyValue = ExcelMapping.GetFieldStringValue(symbologyRow, symbologyType + symbologyName);

                        if (!string.IsNullOrEmpty(symbologyValue))
                        {
                            //Get the criteria.
                            string criteria = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Criteria");
                            string criteriaName = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Criteria Name");
                            string criteriaExpression = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Criteria Expression");

                            //Create a copy of the Xml element.
                            var cloneSymbologyElement = new XElement(symbologyChild);

                            cloneSymbologyElement.Value = symbologyValue;

                            if (!string.IsNullOrEmpty(criteria))
                            {
                                XElement criteriaElement = GetCompareCriteriaElement(featureName, featureType, criteria);
                                // If no property in the criteria resolves, the copy is still
                                // added, but without useCriteria.
                                if (criteriaElement != null)
                                {
                                    cloneSymbologyElement.SetAttributeValue("useCriteria", criteriaElement.Attribute("name").Value);
                                }

                                // Add the cloned XElement to the New symbology element.
                                symbologyElement.Add(cloneSymbologyElement);
                            }
                            else if (!string.IsNullOrEmpty(criteriaName) && !string.IsNullOrEmpty(criteriaExpression))
                            {
                                // This element is never null, so useCriteria always names the
                                // row's criteria name.
                                XElement criteriaElement = GetCriteriaElement(criteriaName, criteriaExpression);

                                if (criteriaElement != null)
                                {
                                    cloneSymbologyElement.SetAttributeValue("useCriteria", criteriaElement.Attribute("name").Value);
                                }

                                symbologyElement.Add(cloneSymbologyElement);
                            }
                            else
                            {
                                // A row with a value but no criteria becomes the default. A later
                                // such row replaces it, so the last one wins, and it is added
                                // after all criteria-bound copies of this child.
                                defaultXElement = new XElement(cloneSymbologyElement);
                            }
                        }
                    }
                    else if (!symbologyElement.Elements(symbologyChild.Name).Any())
                    {
                        symbologyElement.Add(new XElement(symbologyChild));
                        continue;
                    }
                }

                if (defaultXElement != null)
                {
                    symbologyElement.Add(defaultXElement);
                }
            }

            return symbologyElement;
        }

        /// <summary>
        /// Build a criteria Xml element from a criteria name and a criteria expression.
        /// </summary>
        private XElement GetCriteriaElement(string criteriaName, string criteriaExpression)
        {
            // Produces a criteria element with a name attribute and the expression as its text,
            // exactly as given; it never returns null.
            XElement criteriaElement = new XElement("criteria", criteriaExpression);
            criteriaElement.Add(new XAttribute("name", criteriaName));

            return criteriaElement;
        }

        /// <summary>
        ///  Will Create a criteria xml element, using the expression based on the Feature Criteria column.
        /// </summary>
        private XElement GetCompareCriteriaElement(string featureName, string featureType, string expression)
        {
            // Take a criterion with property Size, operand >= and values 10, where Size is on
            // feature Pipe but not on Pipe_Collection. It gives the name Pipe_Size_GTEQ_10 and the
            // condition Pipe:Size>=10; a Compare criterion gives COMPARE("[Pipe:Size]","10","")
            // instead.
            CriteriaExpression criteriaExpression = new CriteriaExpression(expression);
            int operatorIndex = 0;
            string conditionExpression = string.Empty;
            string criteriaName = string.Empty;

            foreach (Criteria item in criteriaExpression.Criterion)
            {
                bool exists = false;
                string prefix = string.Empty;
                // The collection feature is looked up first, named with the suffix and typed
                // collection- plus the feature type. A property present on both therefore resolves
                // to the collection.
                if (xfmProject.IsPropertyInXfm(featureName + featureCollectionIdentifier, "collection-" + featureType, item.Property))
                {
                    exists = true;
                    prefix = featureName + featureCollectionIdentifier;
                }
                else if (xfmProject.IsPropertyInXfm(featureName, featureType, item.Property))
                {
                    exists = true;
                    prefix = featureName;
                }

                // The name takes the prefix of the first criterion whose property is found; while
                // none is found, the prefix is empty and the name stays empty.
                if (string.IsNullOrEmpty(criteriaName))
                {
                    criteriaName = prefix;
                }

                if (exists)
                {
                    // criteria name will use the property and expression 
                    criteriaName = criteriaName + "_" + item.Property;

                    //prefix is for either Feature or Feature _Collection
                    // Operator i sits between criterion i and criterion i + 1, so a criterion joins
                    // the one before it with the operator just before it. Operators next to an
                    // unresolved property are dropped, and none is left at either end.
                    if (!string.IsNullOrEmpty(conditionExpression))
                    {
                        // operatorIndex is at least 1 here, since a non-empty condition means an
                        // earlier criterion was already handled.
                        conditionExpression += string.Format(" {0} ", criteriaExpression.Operators[operatorIndex - 1]);
                    }

                    if (item.Type == Criteria.CriteriaType.Compare)
                        conditionExpression += string.Format("COMPARE(\"[{0}:{1}]\",\"{2}\",\"\")", prefix, item.Property, item.ValuesString);
                    else
                        conditionExpression += string.Format("{0}:{1}{2}{3}", prefix, item.Property, item.Operand, item.ValuesString);

                    #region Build Criteria Name
                    // An empty value list adds _ISNULL and no value part. Otherwise = and any
                    // unlisted operand add no operator tag.
                    if (item.ValuesString == string.Empty)
                    {
                        criteriaName += "_ISNULL";
                    }
                    else
                    {
                        switch (item.Operand)
                        {
                            case "=":
                                break;
                            case "==":
                                criteriaName += "_EQ";
                                break;
                            case ">=":
                                criteriaName += "_GTEQ";
                                break;
                            case "<=":
                                criteriaName += "_LTEQ";
                                break;
                            case ">":
                                criteriaName += "_GT";
                                break;
                            case "<":
                                criteriaName += "_LT";
                                break;
                            default:
                                break;
                        }

                        // Pipes between values become underscores and spaces are removed, so
                        // values A|B C give _A_BC.
                        criteriaName += "_" + item.ValuesString.Replace("|", "_").Replace(" ", "");
                    }
                    #endregion
                }
                else
                {
                    LogWriteLine(string.Format("XFM project file missing property '{0}' for '{1}:{2}' or its collection.", item.Property, featureName, featureType));
                }

                // Counts every criterion, resolved or not, so operatorIndex - 1 stays on the
                // operator just before the current one.
                operatorIndex++;
            }

            // No criteria when no property resolved, so none is added or referenced.
            if (string.IsNullOrEmpty(conditionExpression))
            {
                return null;
            }

            XElement criteriaElement = new XElement("criteria", conditionExpression);
            criteriaElement.Add(new XAttribute("name", criteriaName));

            return criteriaElement;
        }

        /// <summary>
        /// Every feature in the mapping appears, collection features included, as a Feature with an
        /// empty useCriteria and one Rule per distinct Feature Level. A feature with no level still
        /// gets an empty Feature element.
        /// </summary>
        private XDocument GetDynamicFeatureScoring()
        {
            XDocument fscDoc = new XDocument();
            XElement featureScoringRulesElement = new XElement("FeatureScoringRules");
            featureScoringRulesElement.Add(new XAttribute("minScore", "100"));

            IEnumerable<XElement> elements = xfmProject.FeatureElements;
            foreach (XElement element in elements)
            {
                string featureName = element.Attribute("name").Value;
                string featureType = element.Attribute("type").Value;

                if (excelMapping.IsFeatureInMapping(featureName, featureType))
                {
                    XElement featureElement = new XElement("Feature");
                    featureElement.Add(new XAttribute("useCriteria", string.Empty));
                    featureElement.Add(new XAttribute("name", featureName));

                    ArrayList symbologyInfo = excelMapping.GetFeatureSymbology(featureName, featureType);

                    foreach (DataRow symbologyRow in symbologyInfo)
                    {
                        string featureLevel = ExcelMapping.GetFieldStringValue(symbologyRow, "Feature Level");

                        if (!string.IsNullOrEmpty(featureLevel))
                        {
                            #region Add rule base on featureLevel value

                            XElement levelRule = BuildDynamicFeatureRule(featureLevel);

                            // Rules are compared by their text, so rows that repeat a level add
                            // only one rule.
                            bool exists = (from rule in featureElement.Elements("Rule")
                                           where rule.Value == levelRule.Value
                                           select rule).Any();

                            if (!exists)
                            {
                                featureElement.Add(levelRule);
                            }

                            #endregion
                        }
                    }

                    featureScoringRulesElement.Add(featureElement);
                }
            }

            fscDoc.Add(featureScoringRulesElement);
            return fscDoc;
        }

        #endregion
    }
}
