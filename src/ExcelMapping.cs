/*
 * Reads the mapping worksheet of an Excel workbook into a DataTable whose columns take their names
 * from the header row. The header row is the first row whose first cell matches the base field.
 * The feature name and type pairs and the field names are cached in lowercase sets for quick
 * lookups. Load must run before any lookup method, and problems that do not stop the load are
 * written to the inherited log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class ExcelMapping : SimpleStringBuilderLog
    {
        public DataTable FeatureTable { get; set; }
        /// <summary>
        /// Lowercased, trimmed header names, filled by Load and read by IsFieldDefined.
        /// </summary>
        public HashSet<string> FieldHash;
        /// <summary>
        /// Lowercased "name:type" keys, filled by Load and read by IsFeatureInMapping.
        /// </summary>
        public HashSet<string> FeatureHash;

        public ExcelMapping() { }

        /// <summary>
        /// Each call starts with fresh hash sets, so lookups only see the most recently loaded
        /// workbook.
        /// </summary>
        public void Load(string excelFile, Settings settings)
        {
            FileStream stream = null;
            Excel.IExcelDataReader excelReader = null;
            DataSet result = null;
            FieldHash = new HashSet<string>();
            FeatureHash = new HashSet<string>();

            try
            {
                stream = File.Open(excelFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                excelReader = Excel.ExcelReaderFactory.CreateOpenXmlReader(stream);
                // Header text is found by content further down, so every row is read as data here.
                excelReader.IsFirstRowAsColumnNames = false;
                
                result = excelReader.AsDataSet();

                if(result != null && result.Tables.Contains(settings.WorksheetName.ToLower()))
                {
                    FeatureTable = result.Tables[settings.WorksheetName.ToLower()];

                    // find header row, starts on the base field
                    while (FeatureTable.Rows.Count > 0 && FeatureTable.Rows[0][0].ToString().ToLower() != settings.BaseField.ToLower())
                    {
                        FeatureTable.Rows[0].Delete();
                    }

                    // No row started with the base field, so there are no headers to apply.
                    if (FeatureTable.Rows.Count == 0)
                    {
                        throw new Exception(string.Format("Base field '{0}' not found in mapping worksheet '{1}'", settings.BaseField, settings.WorksheetName));
                    }
                                        
                    // rename columns for easier access
                    for(int colCount = 0; colCount < FeatureTable.Columns.Count; colCount++)
                    {
                        string colName = FeatureTable.Rows[0][colCount].ToString();

                        // The first blank header cell ends the renaming, and the columns after it
                        // keep the reader's default names.
                        if (string.IsNullOrEmpty(colName))
                        {
                            break; // done with columns
                        }

                        FeatureTable.Columns[colCount].ColumnName = colName.Trim();
                        FieldHash.Add(colName.ToLower().Trim());
                    }

                    // delete header record
                    FeatureTable.Rows[0].Delete();

                    // load feature hash
                    foreach(DataRow row in FeatureTable.Rows)
                    {
                        // With "Feature Name" Road and "Feature Type" Line the key is "road:line";
                        // both columns must exist under exactly these names.
                        string featureKey = row["Feature Name"].ToString().ToLower() + ":" + row["Feature Type"].ToString().ToLower();
                        FeatureHash.Add(featureKey);
                    }

                    // check to see if field reqirements are met
                    foreach (string field in settings.RequiredFields)
                    {
                        // A missing required column is only logged, and the load still goes on.
                        if(!FeatureTable.Columns.Contains(field))
                        {
                            LogWriteLine(string.Format("Required column '{0}' not found in mapping file", field));
                        }
                    }
                }
                else
                {                    
                    // FeatureTable stays unset in this case, so the lookup methods cannot be used
                    // afterwards.
                    LogWriteLine(string.Format("Mapping worksheet '{0}' not found!", settings.WorksheetName));
                }

            }
            catch(Exception ex)
            {
                LogWriteLine(ex.Message);
                throw ex;
            }
            finally
            {
                // Both the stream and the reader are closed whether the load succeeds or throws.
                if (stream != null)
                {
                    stream.Close();
                }
                if(excelReader != null)
                {
                    excelReader.Close();
                }
            }

        }


        /// <summary>
        /// Returns the trimmed cell text, or an empty string when the cell is DBNull or reading it
        /// throws, for example when the column does not exist.
        /// </summary>
        public static string GetFieldStringValue(DataRow row, string fieldName)
        {
            string val = string.Empty;
            try
            {
                if (row[fieldName] != System.DBNull.Value)
                {
                    val = row[fieldName].ToString().Trim();
                }
            }
            catch
            {
                val = string.Empty;
            }
            return val;
        }

        /// <summary>
        /// Scans every row and returns each one whose name and type match without regard to case;
        /// the list is empty when nothing matches.
        /// </summary>
        public ArrayList GetFeatureSymbology(string featureName, string featureType)
        {
            ArrayList foundSymbology = new ArrayList();

            foreach (DataRow row in FeatureTable.Rows)
            {
                if (row["Feature Name"].ToString().ToLower() == featureName.ToLower() &&
                    row["Feature Type"].ToString().ToLower() == featureType.ToLower())
                {
                    foundSymbology.Add(row);
                }
            }

            return foundSymbology;
        }

        public bool IsFeatureInMapping(string featureName, string featureType)
        {
            // Builds the key the same way as Load, so "ROAD" and "line" find the entry
            // "road:line".
            return FeatureHash.Contains(featureName.ToLower()+":"+featureType.ToLower());
        }

        public bool IsFieldDefined(string fieldName)
        {
            // The input is lowercased but not trimmed, while the stored names were trimmed, so
            // surrounding spaces prevent a match.
            return FieldHash.Contains(fieldName.ToLower());
        }

    }
}
