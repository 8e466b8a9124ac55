/*
 * Holds one symbology setting as a name and value pair, which XmlSerializer writes as key and
 * value attributes on its element; the default symbology lists in Settings are made of these.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Bentley.Xfm.SymbologyIntegrator {
    /// <summary>Symbology Key/Value Pair.</summary>
    [Serializable()]
    public class Symbology {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// loading.
        /// </summary>
        public Symbology() {
        }

        public Symbology(string key, string value)
            : this() {
            this.Key = key;
            this.Value = value;
        }

        [DisplayName("Symbology name")]
        [Category("Mapping Settings")]
        [Description("(No description)")]
        [Browsable(true)]
        [Bindable(true)]
        [XmlAttribute("key")]
        public string Key { get; set; }

        [DisplayName("Symbology value")]
        [Category("Mapping Settings")]
        [Description("(No description)")]
        [Browsable(true)]
        [Bindable(true)]
        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
