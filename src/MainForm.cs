using System;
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
