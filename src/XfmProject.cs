/*
 * Holds an XFM project as an XDocument loaded from a file and answers lookups on its features.
 * FeatureElements selects feature elements at any depth under Workspace/Features,
 * GetFeatureElement picks one by name and type, and IsPropertyInXfm checks that feature's
 * properties. AddCriteria and SaveAs change and write the same document.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class XfmProject : SimpleStringBuilderLog
    {
        public XDocument Document { get; set; }

        public XfmProject()
            : base()
        {
        }


        #region Properties

        public IEnumerable<XElement> FeatureElements
        {
            get 
            {
                // Root must have Workspace and Features children, or this throws; the .//feature
                // path includes nested features.
                return Document.Root.Element("Workspace").Element("Features").XPathSelectElements(".//feature");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null, and logs nothing, when the file does not exist; otherwise the load message
        /// goes to the new project's log.
        /// </summary>
        public static XfmProject Load(string xmlFile)
        {
            XfmProject project = null;

            if (File.Exists(xmlFile))
            {
                project = new XfmProject();
                project.LogWriteLine(string.Format("Loading schema from {0}", xmlFile));

                project.Document = XDocument.Load(xmlFile);
            }

            return project;
        }

        public void SaveAs(string fileName)
        {
            Document.Save(fileName);
        }

        public void AddCriteria(XElement criteria)
        {
            // Appends at the end of Workspace/Criterias, which must already exist.
            Document.Root.Element("Workspace").Element("Criterias").Add(criteria);
        }

        /// <summary>
        /// Name, type and property name are all compared ignoring case; a null property name is
        /// never found. The feature must have a Properties element, and every property in it must
        /// have a name attribute.
        /// </summary>
        public bool IsPropertyInXfm(string featureName, string featureType, string propertyName)
        {
            bool exists = false;

            XElement featureElement = GetFeatureElement(featureName, featureType);
            if (featureElement != null)
            {
                IEnumerable<XElement> featureProperties = featureElement.Element("Properties").Elements();
                foreach (XElement featureProperty in featureProperties)
                {
                    if (featureProperty.Attribute("name").Value.ToLower() == propertyName?.ToLower())
                    {
                        exists = true;
                        break;
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Returns the first match in document order, nested features included, or null; name and
        /// type are compared ignoring case.
        /// </summary>
        private XElement GetFeatureElement(string featureName, string featureType)
        {
            XElement featureElement = null;

            IEnumerable<XElement> elements = FeatureElements;
            foreach (XElement element in elements)
            {
                if (element.Attribute("name").Value.ToLower() == featureName.ToLower()
                    && element.Attribute("type").Value.ToLower() == featureType.ToLower())
                {
                    featureElement = element;
                    break;
                }
            }

            return featureElement;
        }
        #endregion
    }
}
