/*
 * Collects log messages in an in-memory StringBuilder shared by derived classes, dropping null or
 * empty messages.
 */
using System.Text;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class SimpleStringBuilderLog
    {
        public StringBuilder Log { get; private set; }

        public SimpleStringBuilderLog()
        {
            Log = new StringBuilder();            
        }

        public void LogWrite(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Log.Append(message);
            }
        }

        /// <summary>
        /// A null or empty message does not even add a blank line.
        /// </summary>
        public void LogWriteLine(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Log.AppendLine(message);
            }
        }
    }
}
