using System.ComponentModel.Design;

namespace Bentley.Xfm.SymbologyIntegrator
{
    public class SymbologyCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="type">
        /// the type of the collection to edit
        /// </param>
        public SymbologyCollectionEditor(System.Type type)
            : base(type)
        {
        }

        /// <summary>
        /// the text to show in the items list for this collection
        /// </summary>
        /// <param name="value">
        /// the Symbology item to show
        /// </param>
        /// <returns>
        /// string
        /// </returns>
        protected override string GetDisplayText(object value)
        {
            // Every item in the edited collection must be a Symbology, or the cast throws.
            Symbology s = (Symbology)value;

            // Entries in the list show the symbology Key instead of the type name.
            return base.GetDisplayText(string.Format("{0}", s.Key));
        }  
    }
}
