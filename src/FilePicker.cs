using System;
using System.Data;
using System.Windows.Forms;

namespace Bentley.Xfm.SymbologyIntegrator
{
    /// <summary> Custom file picker control that wraps together a textbox and a filepicker </summary>
    public partial class FilePicker : UserControl
    {
        /// <summary> This should reflect the mode used for opening the filepicker </summary>
        public bool SaveAsMode { get; set; }

        /// <summary> Default constructor </summary>
        public FilePicker() { InitializeComponent(); }

        // Expose base properties trough class field variables
        public override string Text
        {
            // The control's Text is the text box content. Setting Text from the dialogs or from
            // code updates the box, and FileExists reads it from there.
            get { return txtFile.Text; }
            set { txtFile.Text = value; }
        }

        /// <summary> Expose control SelectButton through class field variable </summary>
        public Button SelectButton
        {
            get { return cmdSelect; }
            set { cmdSelect = value; }
        }

        /// <summary> Expose control FileTextBox through class field variable </summary>
        public TextBox FileTextBox
        {
            get { return txtFile; }
            set { txtFile = value; }
        }

        /// <summary> Expose control openFileDialog through class field variable </summary>
        public OpenFileDialog OpenFileDialog
        {
            get { return openFileDialog; }
            set { openFileDialog = value; }
        }

        /// <summary> Expose saveFileDialog through class field variable </summary>
        public SaveFileDialog SaveFileDialog
        {
            get { return saveFileDialog; }
            set { saveFileDialog = value; }
        }

        /// <summary> FileExists returns True if the file specified in the textbox exists </summary>
        public bool FileExists { get { return System.IO.File.Exists(Text); } }

        /// <summary> Setup the events for drag & dropping in the textfield </summary>
        private void FilePickerLoad(object sender, EventArgs e)
        {
            txtFile.DragEnter += _txtFileDragEnter;
            txtFile.DragDrop += _txtFileDragDrop;
        }

        /// <summary> cmdSelect shows the save dialog instead of the open dialog if the SaveAsMode is set to True </summary>
        private void _cmdSelectClick(object sender, EventArgs e)
        {
            // Are we saving or opening a file?
            if (SaveAsMode)
            {
                // Save file
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                { Text = saveFileDialog.FileName; }
            }
            else
            {   // Open file
                // On Cancel the current path is kept unchanged.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                { Text = openFileDialog.FileName; }
            }
        }

        /// <summary> _txtFileDragEnter only allows files & folders to be dragged into the text control </summary>
        private void _txtFileDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Copy only changes the cursor feedback; the dropped file itself is never moved or
                // copied.
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                // With None the drop is refused, so DragDrop is never raised for text or other
                // non-file data. This is why the drop handler can cast straight to a string array.
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary> Populates the text control on _txtFileDragDrop </summary>
        private void _txtFileDragDrop(object sender, DragEventArgs e)
        {
            var fileData = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // When several items are dropped, only the first path is kept and the rest are
            // ignored. Dropped folders arrive as paths in the same list, so a folder path can end
            // up in the box.
            txtFile.Text = fileData[0];
        }

        //----------------------------------------------------
        // These are the methods needed by the visual designer
        //----------------------------------------------------

        /// <summary> Clean up any resources being used </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call also disposes child controls such as the text box and button.
            base.Dispose(disposing);
        }
    }
}
