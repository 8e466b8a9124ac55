using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Xsl;
using System.Xml;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class XfmTranslation : SimpleStringBuilderLog
    {
        private string inputFile;
        private string outputFile;
        private Settings settings;

        /// <summary>
        /// The header is written at construction, so it comes before any step output.
        /// </summary>
        public XfmTranslation() 
            : base() 
        {
            LogWriteLine("XFM Symbology Integrator Log");
            LogWriteLine("--------------------------------------------------------------------------------");
            LogWriteLine("Translating SDSFIE");
        }

        /// <param name="importFile">
        /// The workspace XML file to translate
        /// </param>
        /// <param name="exportFile">
        /// The XFM file to write
        /// </param>
        /// <param name="settingsToUse">
        /// The settings that name the transforms
        /// </param>
        public XfmTranslation(string importFile, string exportFile, Settings settingsToUse) : this()
        {           
            this.inputFile = importFile;
            this.outputFile = exportFile;
            this.settings = settingsToUse; 
        }

        /// <summary>
        /// Background worker thread start
        /// </summary>
        /// <param name="sender">
        /// System object
        /// </param>
        /// <param name="e">
        /// background event
        /// </param>
        public void Process(object sender, DoWorkEventArgs e)
        {
            LogWriteLine("Importing " + this.inputFile);
            LogWriteLine("Exporting " + this.outputFile);

            // This file holds the first pass's output. For example, "out.xfm" gives "out.xfm.tmp".
            // It is deleted only after success.
            string methodsOutputFile = this.outputFile + ".tmp";

            try
            {
                // add transform
                XmlReader readerIn = GetInputXmlReader(this.inputFile);
                
                // Both pass-one handles are disposed before pass two opens the .tmp file for
                // reading. Each writer is opened inside its reader's using block, so the reader is
                // closed when the writer cannot be opened.
                using (readerIn)
                {
                    using (TextWriter textWriter = GetOutputTextWriter(methodsOutputFile))
                    {
                        ApplyTransform(readerIn, textWriter, this.settings.EsriTransform);
                    }
                }

                // The second transform runs only when its stylesheet file exists. Otherwise the
                // first-pass result becomes the output, replacing any existing file.
                if (File.Exists(this.settings.PlaceMethodsTransform))
                {
                    readerIn = GetInputXmlReader(methodsOutputFile);

                    using (readerIn)
                    {
                        using (TextWriter textWriter = GetOutputTextWriter(this.outputFile))
                        {
                            ApplyTransform(readerIn, textWriter, this.settings.PlaceMethodsTransform);
                        }
                    }
                }
                else
                {
                    File.Copy(methodsOutputFile, this.outputFile, true);
                }

                File.Delete(methodsOutputFile);

                LogWriteLine("Complete. ");
            }
            catch (Exception ex)
            {
                LogWriteLine(ex.Message);
                if (ex.InnerException != null)
                {
                    LogWriteLine(ex.InnerException.Message);
                }
                // A bare throw keeps the original stack trace for the worker's caller.
                throw;
            }

        }

        /// <summary>
        /// Get xml reader for input file
        /// </summary>
        /// <param name="fileName">
        /// xml file location
        /// </param>
        /// <returns>
        /// XmlReader object
        /// </returns>
        private static XmlReader GetInputXmlReader(string fileName)
        {
            return XmlReader.Create(fileName);
        } 

        /// <summary>
        /// Get the TextWriter used during this xslt
        /// </summary>
        /// <param name="fileName">
        /// output file location
        /// </param>
        /// <returns>
        /// TextWriter
        /// </returns>
        private static TextWriter GetOutputTextWriter(string fileName) 
        {
            return new StreamWriter(fileName);
        }

        /// <summary>
        /// Apply the xslt transform to the input file
        /// </summary>
        /// <param name="xreader">
        /// xml input
        /// </param>
        /// <param name="writer">
        /// xml output
        /// </param>
        /// <param name="transformFile">
        /// transform
        /// </param>
        private static void ApplyTransform(XmlReader xreader, TextWriter writer, string transformFile)
        {
            // The stylesheet is loaded and compiled again on every call.
            XslCompiledTransform compiledTransform = new XslCompiledTransform();
            // This enables the document() function and embedded script blocks. The resolver
            // resolves imports, includes and document() URIs.
            XsltSettings settings = new XsltSettings(true, true);
            XmlUrlResolver resolver = new XmlUrlResolver();
            
            compiledTransform.Load(transformFile, settings, resolver);
            
            var args = new XsltArgumentList();

            // The writer uses the stylesheet's own xsl:output settings. The TextWriter underneath
            // is closed by the caller's using block.
            using (XmlWriter xwriter = XmlWriter.Create(writer, compiledTransform.OutputSettings))
            {
                compiledTransform.Transform(xreader, args, xwriter, resolver);
                // This removes the temporary files made while compiling script blocks.
                compiledTransform.TemporaryFiles.Delete();

                xwriter.Flush();
            }
        }
    }
}
