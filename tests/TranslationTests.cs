/*
 * Runs XfmTranslation on a one-element workspace file with test stylesheets written to a temp
 * folder. It checks the order in which the two transforms are applied, that no .tmp file is left
 * behind, and that a missing first stylesheet throws with its message logged.
 */
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace Bentley.Xfm.SymbologyIntegrator.Tests
{
    public class TranslationTests
    {
        /// <summary>
        /// Each stylesheet wraps the root in an element named by {0}, so the result shows which
        /// transforms ran and in which order.
        /// </summary>
        private const string Stylesheet = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
            + "<xsl:template match=\"/*\"><{0}><xsl:copy-of select=\".\"/></{0}></xsl:template></xsl:stylesheet>";

        private static string Translate(string dir, Settings settings)
        {
            File.WriteAllText(Path.Combine(dir, "workspace.xml"), "<Workspace name=\"water\"/>");
            string output = Path.Combine(dir, "out.xfm");
            new XfmTranslation(Path.Combine(dir, "workspace.xml"), output, settings).Process(null, null);
            Assert.False(File.Exists(output + ".tmp"));
            // DisableFormatting keeps the comparison free of indentation.
            return XDocument.Load(output).ToString(SaveOptions.DisableFormatting);
        }

        [Fact]
        public void ProcessAppliesBothStylesheetsOrTheFirstAlone()
        {
            string dir = MappingTests.TempDir();
            var settings = new Settings { EsriTransform = Path.Combine(dir, "first.xsl"), PlaceMethodsTransform = Path.Combine(dir, "second.xsl") };
            File.WriteAllText(settings.EsriTransform, string.Format(Stylesheet, "First"));
            File.WriteAllText(settings.PlaceMethodsTransform, string.Format(Stylesheet, "Second"));

            // Second wraps First, so the first transform ran first and the second ran on its
            // output.
            Assert.Equal("<Second><First><Workspace name=\"water\" /></First></Second>", Translate(dir, settings));

            // With the second stylesheet file gone, only the first is applied.
            File.Delete(settings.PlaceMethodsTransform);
            Assert.Equal("<First><Workspace name=\"water\" /></First>", Translate(dir, settings));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AMissingFirstStylesheetThrowsWithItsMessageInTheLog()
        {
            string dir = MappingTests.TempDir();
            File.WriteAllText(Path.Combine(dir, "workspace.xml"), "<Workspace/>");
            var translation = new XfmTranslation(Path.Combine(dir, "workspace.xml"), Path.Combine(dir, "out.xfm"), new Settings { EsriTransform = Path.Combine(dir, "missing.xsl") });

            // ThrowsAny accepts any exception type, because only its message is looked for in the
            // log.
            var error = Assert.ThrowsAny<System.Exception>(() => translation.Process(null, null));
            Assert.Contains(error.Message, translation.Log.ToString());
            Directory.Delete(dir, true);
        }
    }
}
