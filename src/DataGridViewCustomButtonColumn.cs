using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    /// <summary>
    /// This overrided classes are used to represent the buttons in the column of the Grid
    /// and support "disabled" icons and painting for the this button.
    /// </summary>
    public class DataGridViewCustomButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewCustomButtonColumn()
        {
            // Cells the column creates come from this template, so each one is a
            // DataGridViewCustomButtonCell that carries the Enabled state.
            this.CellTemplate = new DataGridViewCustomButtonCell();
        }
    }
}
