/*
 * Checks drag and drop on a FilePicker's text box by calling Control's protected drag handlers
 * through reflection, so no real drag is needed. Plain text must be refused and a file list must
 * be copied into the picker's path.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Bentley.Xfm.SymbologyIntegrator.Tests
{
    public class FilePickerTests
    {
        private static DragEventArgs Drag(Control control, string handler, DataObject data)
        {
            // The handler sees no key state, point (0,0), all effects allowed and None as the
            // starting effect, so any other Effect afterwards was set by the handler.
            var e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
            return e;
        }

        [Fact]
        public void ADroppedFileSetsThePathAndOtherDataIsRefused()
        {
            // GetTempFileName creates an empty file, so FileExists holds until the file is deleted
            // below.
            string file = Path.GetTempFileName();
            var picker = new FilePicker();
            var files = new DataObject(DataFormats.FileDrop, new[] { file, "second" });

            Assert.True(picker.FileTextBox.AllowDrop);
            Assert.Equal(DragDropEffects.None, Drag(picker.FileTextBox, "OnDragEnter", new DataObject(DataFormats.Text, "text")).Effect);
            Assert.Equal(DragDropEffects.Copy, Drag(picker.FileTextBox, "OnDragEnter", files).Effect);
            Drag(picker.FileTextBox, "OnDragDrop", files);

            Assert.Equal(file, picker.Text);
            Assert.True(picker.FileExists);
            File.Delete(file);
            Assert.False(picker.FileExists);
        }
    }
}
