using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Bentley.Xfm.SymbologyIntegrator
{
    /// <summary> Main window: the file pickers of both runs, the settings grid and the menu </summary>
    public partial class MainForm : Form
    {
        /// <summary> The settings are kept in this file beside the program </summary>
        public static readonly string SettingsFile = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Settings.xml");

        private Settings settings;

        /// <summary> Loads the settings and fills the pickers from them </summary>
        public MainForm()
        {
            InitializeComponent();

            settings = File.Exists(SettingsFile) ? XmlSerialization.DeserializeFromFile<Settings>(SettingsFile) : new Settings();
            propertyGrid.SelectedObject = settings;

            fpInputXfm.Text = settings.LastInputXfmFile;
            fpMapping.Text = settings.LastMappingFile;
            fpOutputXfm.Text = settings.LastOutputXfmFile;
            fpScoring.Text = settings.LastDynamicFeatureScoringFile;
            fpImport.Text = settings.LastImportFile;
            fpExport.Text = settings.LastExportFile;
        }

        /// <summary> Asks a yes/no question and returns True on Yes </summary>
        private bool Ask(string question)
        {
            return MessageBox.Show(this, question, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary> With WarnOnOverwrite set, a file that exists is replaced only on Yes </summary>
        private bool ConfirmOverwrite(string file)
        {
            return !settings.WarnOnOverwrite || !File.Exists(file) || Ask(string.Format("'{0}' exists. Overwrite it?", file));
        }

        /// <summary> Checks the mapping's input files and runs XfmMapper with the picker texts </summary>
        private void BtnMapClick(object sender, EventArgs e)
        {
            if (!fpInputXfm.FileExists || !fpMapping.FileExists)
            {
                lblStatus.Text = "The input XFM project or the mapping workbook does not exist.";
                return;
            }

            settings.LastInputXfmFile = fpInputXfm.Text;
            settings.LastMappingFile = fpMapping.Text;
            settings.LastOutputXfmFile = fpOutputXfm.Text;
            settings.LastDynamicFeatureScoringFile = fpScoring.Text;
            if (!ConfirmOverwrite(settings.LastOutputXfmFile) || !ConfirmOverwrite(settings.LastDynamicFeatureScoringFile))
            {
                return;
            }

            XfmMapper mapper = new XfmMapper(settings.LastInputXfmFile, settings.LastOutputXfmFile, settings.LastMappingFile, settings);
            Run(mapper.Process, mapper, settings.LastOutputXfmFile);
        }

        /// <summary> Checks the workspace file and runs XfmTranslation with the picker texts </summary>
        private void BtnTranslateClick(object sender, EventArgs e)
        {
            if (!fpImport.FileExists)
            {
                lblStatus.Text = "The workspace XML file does not exist.";
                return;
            }

            settings.LastImportFile = fpImport.Text;
            settings.LastExportFile = fpExport.Text;
            if (!ConfirmOverwrite(settings.LastExportFile))
            {
                return;
            }

            XfmTranslation translation = new XfmTranslation(settings.LastImportFile, settings.LastExportFile, settings);
            Run(translation.Process, translation, settings.LastExportFile);
        }

        /// <summary> Runs the job on a background worker; the run buttons stay disabled until it completes </summary>
        private void Run(DoWorkEventHandler job, SimpleStringBuilderLog log, string outputFile)
        {
            btnMap.Enabled = btnTranslate.Enabled = false;
            lblStatus.Text = "Running...";
            propertyGrid.Refresh();

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += job;
            worker.RunWorkerCompleted += (sender, e) => RunCompleted(e, log, outputFile);
            worker.RunWorkerAsync();
        }

        /// <summary> Shows the outcome in the window and writes the log file beside the output file </summary>
        private void RunCompleted(RunWorkerCompletedEventArgs e, SimpleStringBuilderLog log, string outputFile)
        {
            lblStatus.Text = e.Error == null ? "Done." : e.Error.Message;
            btnMap.Enabled = btnTranslate.Enabled = true;

            if (!settings.SuppressLogFile)
            {
                string logFile = Path.ChangeExtension(outputFile, ".log");
                File.WriteAllText(logFile, log.Log.ToString());
                if (settings.AskToOpenLogFile && Ask(string.Format("Open the log file '{0}'?", logFile)))
                {
                    Process.Start(logFile);
                }
            }
        }

        private void MnuExitClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary> With ConfirmExit set, No keeps the window open </summary>
        private void MainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (settings.ConfirmExit && !Ask("Exit the program?"))
            {
                e.Cancel = true;
            }
        }

        private void MainFormClosed(object sender, FormClosedEventArgs e)
        {
            XmlSerialization.SerializeToFile(settings, SettingsFile);
        }
    }
}
