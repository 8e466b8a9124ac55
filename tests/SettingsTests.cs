/*
 * Writes a Settings object to a temp file with XmlSerialization and reads it back, checking plain
 * values, a string list and the default symbologies looked up by geometry type.
 */
using System.IO;
using Xunit;

namespace Bentley.Xfm.SymbologyIntegrator.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsRoundTripThroughXmlSerialization()
        {
            var settings = new Settings { WorksheetName = "Mapping", ConfirmExit = false };
            settings.RequiredFields.Add("Feature Name");
            settings.DefaultCellSymbology.Add(new Symbology("Color", "7"));
            settings.DefaultTextSymbology.Add(new Symbology("Font", "1"));
            string file = Path.GetTempFileName();

            XmlSerialization.SerializeToFile(settings, file);
            Settings loaded = XmlSerialization.DeserializeFromFile<Settings>(file);
            File.Delete(file);

            Assert.Equal("Mapping", loaded.WorksheetName);
            Assert.False(loaded.ConfirmExit);
            Assert.Equal(new[] { "Feature Name" }, loaded.RequiredFields);
            // point-cell returns the cell defaults and text returns the text defaults;
            // linestring/curve gives an empty list because no line default was added.
            Assert.Equal("7", loaded.GetDefaultSymbology("point-cell")[0].Value);
            Assert.Equal("Font", loaded.GetDefaultSymbology("text")[0].Key);
            Assert.Empty(loaded.GetDefaultSymbology("linestring/curve"));
        }
    }
}
