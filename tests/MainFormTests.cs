/*
 * Drives MainForm on screen. Each test writes the settings file that the window reads when it is
 * built, shows the window, and clicks buttons and menu items in code. Answer queues the reply to a
 * message box that the window raises while a click is still running. Both tests delete the
 * settings file at the end.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

// The window tests share the settings file beside the program, and one window at a time is shown.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bentley.Xfm.SymbologyIntegrator.Tests
{
    public class MainFormTests
    {
        internal static T Find<T>(Form form, string name) where T : Control
        {
            // Find searches nested controls too, so pickers and buttons inside the group boxes are
            // found; an unknown name throws IndexOutOfRangeException on the empty array.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary> Clicks the named button of the next message box that the window shows </summary>
        internal static void Answer(string button)
        {
            // A Windows Forms timer ticks on the UI thread, and a modal message box keeps pumping
            // messages, so the tick can click the box's button; it repeats every 100 ms until a
            // button matches and then disposes itself.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    foreach (Control control in open.Controls)
                    {
                        // The window's own buttons are skipped, and access-key '&' marks are
                        // removed before the text is compared.
                        if (!(open is MainForm) && control is Button && control.Text.Replace("&", "") == button)
                        {
                            timer.Dispose();
                            ((Button)control).PerformClick();
                            return;
                        }
                    }
                }
            };
            timer.Start();
        }

        [Fact]
        public void PromptsAskFirstAndNoKeepsTheWindowOpenAndTheFileUnchanged()
        {
            string export = Path.GetTempFileName();
            // The import path points at the existing settings file, so the workspace check passes;
            // the export is an existing empty temp file, so the overwrite question is asked.
            XmlSerialization.SerializeToFile(new Settings { LastImportFile = MainForm.SettingsFile, LastExportFile = export }, MainForm.SettingsFile);

            using (var form = new MainForm())
            {
                form.Show();
                Answer("No");
                Find<Button>(form, "btnTranslate").PerformClick();
                Assert.True(Find<Button>(form, "btnMap").Enabled);
                // No to the overwrite question returns before any run starts, so the buttons stay
                // enabled and the export file stays empty.
                Assert.Equal(0, new FileInfo(export).Length);

                Answer("No");
                ((ToolStripMenuItem)Find<MenuStrip>(form, "menuStrip").Items[0]).DropDownItems[0].PerformClick();
                // The Exit item calls Close, and No to the exit question cancels the closing.
                Assert.True(form.Visible);

                Answer("Yes");
                form.Close();
                Assert.False(form.Visible);
            }
            File.Delete(MainForm.SettingsFile);
            File.Delete(export);
        }

        [Fact]
        public void StartFillsThePickersFromTheSettingsFile()
        {
            var settings = new Settings { LastInputXfmFile = "in.xfm", LastMappingFile = "map.xlsx", LastExportFile = "out.xfm", ConfirmExit = false };
            XmlSerialization.SerializeToFile(settings, MainForm.SettingsFile);

            using (var form = new MainForm())
            {
                form.Show();
                Assert.Equal("in.xfm", Find<FilePicker>(form, "fpInputXfm").Text);
                Assert.Equal("map.xlsx", Find<FilePicker>(form, "fpMapping").Text);
                Assert.Equal("out.xfm", Find<FilePicker>(form, "fpExport").Text);
                Assert.True(Find<FilePicker>(form, "fpOutputXfm").SaveAsMode);
                Assert.Same(typeof(Settings), Find<PropertyGrid>(form, "propertyGrid").SelectedObject.GetType());
                form.Close();
            }
            File.Delete(MainForm.SettingsFile);
        }
    }
}
