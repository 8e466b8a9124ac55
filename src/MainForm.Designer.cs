using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Xfm.SymbologyIntegrator
{
    partial class MainForm
    {
        private MenuStrip menuStrip;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuExit;
        private GroupBox grpMapping;
        private Label lblInputXfm;
        private FilePicker fpInputXfm;
        private Label lblMapping;
        private FilePicker fpMapping;
        private Label lblOutputXfm;
        private FilePicker fpOutputXfm;
        private Label lblScoring;
        private FilePicker fpScoring;
        private Button btnMap;
        private GroupBox grpTranslation;
        private Label lblImport;
        private FilePicker fpImport;
        private Label lblExport;
        private FilePicker fpExport;
        private Button btnTranslate;
        private PropertyGrid propertyGrid;
        private Label lblStatus;

        /// <summary>
        /// Initialize all the controls visually
        /// </summary>
        private void InitializeComponent()
        {
            menuStrip = new MenuStrip();
            mnuFile = new ToolStripMenuItem();
            mnuExit = new ToolStripMenuItem();
            grpMapping = new GroupBox();
            lblInputXfm = new Label();
            fpInputXfm = new FilePicker();
            lblMapping = new Label();
            fpMapping = new FilePicker();
            lblOutputXfm = new Label();
            fpOutputXfm = new FilePicker();
            lblScoring = new Label();
            fpScoring = new FilePicker();
            btnMap = new Button();
            grpTranslation = new GroupBox();
            lblImport = new Label();
            fpImport = new FilePicker();
            lblExport = new Label();
            fpExport = new FilePicker();
            btnTranslate = new Button();
            propertyGrid = new PropertyGrid();
            lblStatus = new Label();

            menuStrip.SuspendLayout();
            grpMapping.SuspendLayout();
            grpTranslation.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip
            // 
            menuStrip.Items.AddRange(new ToolStripItem[] { mnuFile });
            menuStrip.Name = "menuStrip";
            // 
            // mnuFile
            // 
            mnuFile.DropDownItems.AddRange(new ToolStripItem[] { mnuExit });
            mnuFile.Name = "mnuFile";
            mnuFile.Text = "&File";
            // 
            // mnuExit
            // 
            mnuExit.Name = "mnuExit";
            mnuExit.Text = "E&xit";
            mnuExit.Click += MnuExitClick;
            // 
            // grpMapping
            // 
            grpMapping.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            grpMapping.Controls.Add(lblInputXfm);
            grpMapping.Controls.Add(fpInputXfm);
            grpMapping.Controls.Add(lblMapping);
            grpMapping.Controls.Add(fpMapping);
            grpMapping.Controls.Add(lblOutputXfm);
            grpMapping.Controls.Add(fpOutputXfm);
            grpMapping.Controls.Add(lblScoring);
            grpMapping.Controls.Add(fpScoring);
            grpMapping.Controls.Add(btnMap);
            grpMapping.Location = new Point(12, 31);
            grpMapping.Name = "grpMapping";
            grpMapping.Size = new Size(616, 176);
            grpMapping.Text = "Symbology mapping";
            // 
            // lblInputXfm
            // 
            lblInputXfm.Location = new Point(6, 24);
            lblInputXfm.Name = "lblInputXfm";
            lblInputXfm.Size = new Size(140, 20);
            lblInputXfm.Text = "Input XFM project:";
            // 
            // fpInputXfm
            // 
            fpInputXfm.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            fpInputXfm.Location = new Point(150, 19);
            fpInputXfm.Name = "fpInputXfm";
            fpInputXfm.Size = new Size(460, 26);
            // 
            // lblMapping
            // 
            lblMapping.Location = new Point(6, 54);
            lblMapping.Name = "lblMapping";
            lblMapping.Size = new Size(140, 20);
            lblMapping.Text = "Mapping workbook:";
            // 
            // fpMapping
            // 
            fpMapping.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            fpMapping.Location = new Point(150, 49);
            fpMapping.Name = "fpMapping";
            fpMapping.Size = new Size(460, 26);
            // 
            // lblOutputXfm
            // 
            lblOutputXfm.Location = new Point(6, 84);
            lblOutputXfm.Name = "lblOutputXfm";
            lblOutputXfm.Size = new Size(140, 20);
            lblOutputXfm.Text = "Output XFM project:";
            // 
            // fpOutputXfm
            // 
            fpOutputXfm.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            fpOutputXfm.Location = new Point(150, 79);
            fpOutputXfm.Name = "fpOutputXfm";
            fpOutputXfm.SaveAsMode = true;
            fpOutputXfm.Size = new Size(460, 26);
            // 
            // lblScoring
            // 
            lblScoring.Location = new Point(6, 114);
            lblScoring.Name = "lblScoring";
            lblScoring.Size = new Size(140, 20);
            lblScoring.Text = "Feature scoring rules:";
            // 
            // fpScoring
            // 
            fpScoring.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            fpScoring.Location = new Point(150, 109);
            fpScoring.Name = "fpScoring";
            fpScoring.SaveAsMode = true;
            fpScoring.Size = new Size(460, 26);
            // 
            // btnMap
            // 
            btnMap.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnMap.Location = new Point(510, 141);
            btnMap.Name = "btnMap";
            btnMap.Size = new Size(100, 26);
            btnMap.Text = "Map";
            btnMap.UseVisualStyleBackColor = true;
            btnMap.Click += BtnMapClick;
            // 
            // grpTranslation
            // 
            grpTranslation.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            grpTranslation.Controls.Add(lblImport);
            grpTranslation.Controls.Add(fpImport);
            grpTranslation.Controls.Add(lblExport);
            grpTranslation.Controls.Add(fpExport);
            grpTranslation.Controls.Add(btnTranslate);
            grpTranslation.Location = new Point(12, 213);
            grpTranslation.Name = "grpTranslation";
            grpTranslation.Size = new Size(616, 116);
            grpTranslation.Text = "Translation";
            // 
            // lblImport
            // 
            lblImport.Location = new Point(6, 24);
            lblImport.Name = "lblImport";
            lblImport.Size = new Size(140, 20);
            lblImport.Text = "Workspace XML:";
            // 
            // fpImport
            // 
            fpImport.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            fpImport.Location = new Point(150, 19);
            fpImport.Name = "fpImport";
            fpImport.Size = new Size(460, 26);
            // 
            // lblExport
            // 
            lblExport.Location = new Point(6, 54);
            lblExport.Name = "lblExport";
            lblExport.Size = new Size(140, 20);
            lblExport.Text = "XFM file to create:";
            // 
            // fpExport
            // 
            fpExport.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            fpExport.Location = new Point(150, 49);
            fpExport.Name = "fpExport";
            fpExport.SaveAsMode = true;
            fpExport.Size = new Size(460, 26);
            // 
            // btnTranslate
            // 
            btnTranslate.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            btnTranslate.Location = new Point(510, 81);
            btnTranslate.Name = "btnTranslate";
            btnTranslate.Size = new Size(100, 26);
            btnTranslate.Text = "Translate";
            btnTranslate.UseVisualStyleBackColor = true;
            btnTranslate.Click += BtnTranslateClick;
            // 
            // propertyGrid
            // 
            propertyGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            propertyGrid.Location = new Point(12, 335);
            propertyGrid.Name = "propertyGrid";
            propertyGrid.Size = new Size(616, 250);
            // 
            // lblStatus
            // 
            lblStatus.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            lblStatus.Location = new Point(12, 591);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(616, 20);
            // 
            // MainForm
            // 
            ClientSize = new Size(640, 620);
            Controls.Add(grpMapping);
            Controls.Add(grpTranslation);
            Controls.Add(propertyGrid);
            Controls.Add(lblStatus);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            Name = "MainForm";
            Text = "XFM Symbology Integrator";
            FormClosing += MainFormClosing;
            FormClosed += MainFormClosed;
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            grpMapping.ResumeLayout(false);
            grpTranslation.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
