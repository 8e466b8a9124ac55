/*
 * Runs the symbology mapping on the sample project and workbook from the data folder and checks
 * the rewritten features, the criteria, the scoring rules and the log. It also checks criteria
 * parsing, the workbook's error messages and a full run through the window. Each test that writes
 * files uses its own random temp folder and deletes it at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Bentley.Xfm.SymbologyIntegrator.Tests
{
    public class MappingTests
    {
        internal static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        internal static string TempDir()
        {
            // GetRandomFileName only makes up a name and creates no file, so each call gives a
            // new, empty folder.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static Settings MappingSettings()
        {
            // These settings are shared by the mapping tests; the default Style=5 for line strings
            // appears last in Pipe's expected symbology below.
            var settings = new Settings { WorksheetName = "Mapping", BaseField = "Feature Name", FeatureSymbologyPrefix = "F_", TextSymbologyPrefix = "T_" };
            settings.RequiredFields.Add("Feature Name");
            settings.RequiredFields.Add("Feature Type");
            settings.DefaultLinestringSymbology.Add(new Symbology("Style", "5"));
            return settings;
        }

        /// <summary> The feature's symbology as "Name=value", with "@criteria" where one is used </summary>
        private static string SymbologyOf(XDocument project, string featureName)
        {
            // Single throws if the feature is missing or appears twice, so each checked name must
            // occur exactly once.
            XElement feature = project.Descendants("feature").Single(f => f.Attribute("name").Value == featureName);
            // Example: <Color useCriteria="X">3</Color> becomes "Color@X=3", and the entries are
            // joined with spaces in document order.
            return string.Join(" ", feature.Element("Symbology").Elements().Select(s =>
                s.Name + (s.Attribute("useCriteria") == null ? "" : "@" + s.Attribute("useCriteria").Value) + "=" + s.Value));
        }

        [Fact]
        public void ProcessRewritesTheMappedFeaturesAndWritesTheScoringRules()
        {
            string dir = TempDir();
            Settings settings = MappingSettings();
            settings.LastDynamicFeatureScoringFile = Path.Combine(dir, "scoring.xml");
            var mapper = new XfmMapper(Path.Combine(Data, "project.xfm"), Path.Combine(dir, "out.xfm"), Path.Combine(Data, "mapping.xlsx"), settings);

            // Process is called directly with a null sender and null arguments, outside any
            // BackgroundWorker.
            mapper.Process(null, null);

            XDocument project = XDocument.Load(Path.Combine(dir, "out.xfm"));
            // As the expected criteria below show, the generated name joins the class, property,
            // value and operator parts, with GTEQ for >= and LT for <.
            const string pipeCriteria = "Pipe_Collection_Material_Steel_Size_GTEQ_10";
            // "Size<5 && Depth=1" keeps no operator for the missing Depth, and a bare "Size" makes no criteria.
            Assert.Equal("Color@" + pipeCriteria + "=3 Color@Pipe_Size_LT_5=7 Color=1 Weight@" + pipeCriteria + "=2 Weight=8 Weight=1 Style=5", SymbologyOf(project, "Pipe"));
            // PipeText and PipeTextLeader get the same criteria color 4 and plain color 5; only
            // PipeText also gets Font=9.
            Assert.Equal("Color@" + pipeCriteria + "=4 Color=5 Font=9", SymbologyOf(project, "PipeText"));
            Assert.Equal("Color@" + pipeCriteria + "=4 Color=5", SymbologyOf(project, "PipeTextLeader"));
            // Valve's criteria keeps the name ValveBig and its text "Size > 4" as written, spaces
            // included, unlike the generated names.
            Assert.Equal("Color@ValveBig=6 Cell=Gate", SymbologyOf(project, "Valve"));
            // Hydrant is not in the workbook, as the log check at the end confirms, and ends with
            // Color=0 alone.
            Assert.Equal("Color=0", SymbologyOf(project, "Hydrant"));
            Assert.Equal(
                new[] { pipeCriteria + ": COMPARE(\"[Pipe_Collection:Material]\",\"Steel\",\"\") && Pipe:Size>=10", "Pipe_Size_LT_5: Pipe:Size<5", "ValveBig: Size > 4" },
                project.Descendants("Criterias").Elements("criteria").Select(c => c.Attribute("name").Value + ": " + c.Value));

            // Only Pipe and Valve get scoring rules, each a level-name compare; Hydrant, which is
            // not in the workbook, gets none.
            XElement rules = XDocument.Load(settings.LastDynamicFeatureScoringFile).Root;
            Assert.Equal("100", rules.Attribute("minScore").Value);
            Assert.Equal(
                new[] { "Pipe: XFMCompareElementLevelName(\"PipeLevel\")", "Valve: XFMCompareElementLevelName(\"ValveLevel\")" },
                rules.Elements("Feature").Select(f => f.Attribute("name").Value + ": " + string.Join(" ", f.Elements("Rule").Select(r => r.Value))));
            Assert.Contains("Feature 'Hydrant:point-cell' in XFM not found in mapping file.", mapper.Log.ToString());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CriteriaParsingTakesTwoCharacterOperatorsFirst()
        {
            // If one-character operators were tried first, "Width <= 5" would split at '<'; the
            // spaces around the property and the value are trimmed.
            var lessOrEqual = new Criteria("Width <= 5");
            Assert.Equal(new object[] { Criteria.CriteriaType.Numeric, "<=", "Width", "5" }, new object[] { lessOrEqual.Type, lessOrEqual.Operand, lessOrEqual.Property, lessOrEqual.ValuesString });
            Assert.Equal("==", new Criteria("Size==4").Operand);
            Assert.Equal(">", new Criteria("Size>4").Operand);

            // IsNull gives a Compare criteria with '=' and an empty value string.
            var isNull = new Criteria("Depth=IsNull");
            Assert.Equal(new object[] { Criteria.CriteriaType.Compare, "=", "Depth", "" }, new object[] { isNull.Type, isNull.Operand, isNull.Property, isNull.ValuesString });

            // Operators keeps the joining && and || in their order, one fewer than the parsed
            // criteria.
            var expression = new CriteriaExpression("A=1 && B<2 || C>=3");
            Assert.Equal(new[] { "&&", "||" }, expression.Operators);
            Assert.Equal(new[] { "A", "B", "C" }, expression.Criterion.Select(c => c.Property));
        }

        [Fact]
        public void ExcelMappingLogsAMissingWorksheetAndAMissingRequiredColumn()
        {
            Settings settings = MappingSettings();
            // Feature Symbol is added so that exactly one required column is missing; the lookup
            // below shows that the rows are still read after the message.
            settings.RequiredFields.Add("Feature Symbol");
            var mapping = new ExcelMapping();
            mapping.Load(Path.Combine(Data, "mapping.xlsx"), settings);
            Assert.Equal("Required column 'Feature Symbol' not found in mapping file" + Environment.NewLine, mapping.Log.ToString());
            Assert.True(mapping.IsFeatureInMapping("VALVE", "Point-Cell"));

            // A new ExcelMapping starts with an empty log, so the assertion below sees only the
            // worksheet message.
            settings.WorksheetName = "Symbols";
            mapping = new ExcelMapping();
            mapping.Load(Path.Combine(Data, "mapping.xlsx"), settings);
            Assert.Equal("Mapping worksheet 'Symbols' not found!" + Environment.NewLine, mapping.Log.ToString());
        }

        [Fact]
        public void TheWindowRunsTheMappingAndWritesTheLog()
        {
            string dir = TempDir();
            Settings settings = MappingSettings();
            // Every prompt is off, so the run finishes with no message box to answer.
            settings.ConfirmExit = settings.WarnOnOverwrite = settings.AskToOpenLogFile = false;
            settings.LastInputXfmFile = Path.Combine(Data, "project.xfm");
            settings.LastMappingFile = Path.Combine(Data, "mapping.xlsx");
            settings.LastOutputXfmFile = Path.Combine(dir, "out.xfm");
            settings.LastDynamicFeatureScoringFile = Path.Combine(dir, "scoring.xml");
            XmlSerialization.SerializeToFile(settings, MainForm.SettingsFile);

            using (var form = new MainForm())
            {
                form.Show();
                var run = MainFormTests.Find<Button>(form, "btnMap");
                run.PerformClick();
                // The buttons are enabled again by the completion handler, which runs on the UI
                // thread, so the loop pumps messages with DoEvents until then.
                while (!run.Enabled)
                {
                    Application.DoEvents();
                }

                Assert.Equal("Done.", MainFormTests.Find<Label>(form, "lblStatus").Text);
                Assert.True(File.Exists(Path.Combine(dir, "out.xfm")));
                Assert.True(File.Exists(Path.Combine(dir, "scoring.xml")));
                // The log goes beside out.xfm with the extension changed to .log.
                Assert.Contains("Loading schema from", File.ReadAllText(Path.Combine(dir, "out.log")));

                Directory.Delete(dir, true);
                Directory.CreateDirectory(dir);
                // An empty input path fails the existence check, so the click returns at once and
                // no run starts.
                MainFormTests.Find<FilePicker>(form, "fpInputXfm").Text = "";
                run.PerformClick();
                Assert.True(run.Enabled);
                Assert.Equal("The input XFM project or the mapping workbook does not exist.", MainFormTests.Find<Label>(form, "lblStatus").Text);
                form.Close();
            }
            // The failed click wrote nothing, so no output, scoring file or log appears in the
            // recreated folder.
            Assert.Empty(Directory.GetFiles(dir));
            Directory.Delete(dir, true);
            File.Delete(MainForm.SettingsFile);
        }
    }
}
