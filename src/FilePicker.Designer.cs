using System.Drawing;
using System.Windows.Forms;

namespace Bentley.Xfm.SymbologyIntegrator
{
    partial class FilePicker
    {
        /// <summary> 
        /// Designer variable used to keep track of non-visual components
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private TextBox txtFile;
        private Button cmdSelect;

        /// <summary>
        /// Initialize all the controls visually
        /// </summary>
        private void InitializeComponent()
        {
            openFileDialog = new OpenFileDialog();
            txtFile = new TextBox();
            cmdSelect = new Button();
            saveFileDialog = new SaveFileDialog();

            SuspendLayout();
            // 
            // txtFile 
            // 
            txtFile.AllowDrop = true;
            txtFile.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            txtFile.Location = new Point(3, 3);
            txtFile.Name = "txtFile";
            txtFile.Size = new Size(570, 20);
            txtFile.TabIndex = 5;
            txtFile.DragDrop += _txtFileDragDrop;
            txtFile.DragEnter += _txtFileDragEnter;
            // 
            // cmdSelect
            // 
            cmdSelect.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            cmdSelect.Location = new Point(574, 1);
            cmdSelect.Name = "cmdSelect";
            cmdSelect.Size = new Size(25, 23);
            cmdSelect.TabIndex = 4;
            cmdSelect.Text = "...";
            cmdSelect.UseVisualStyleBackColor = true;
            cmdSelect.Click += _cmdSelectClick;
            // 
            // FilePicker
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(txtFile);
            Controls.Add(cmdSelect);
            MinimumSize = new Size(0, 26);
            Name = "FilePicker";
            Size = new Size(600, 26);
            Load += FilePickerLoad;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
