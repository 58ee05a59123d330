using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    /// <summary>
    /// This overrided classes are used to represent the buttons in the column of the Grid
    /// and support "disabled" icons and painting for the this button.
    /// </summary>
    public class DataGridViewCustomButtonCell : DataGridViewButtonCell
    {
        /// <summary>
        /// Starts true in the constructor. Only the Enabled setter changes it, and only when the
        /// new value differs.
        /// </summary>
        private bool enabledValue;
        public bool Enabled {
            get { return enabledValue;}
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    
                    // This is just to force redraw
                    this.Value = "-";
                    // Value always ends up as an empty string, so any text the cell held is
                    // replaced on every toggle.
                    this.Value = "";

                    // Prevent Editing too, this actually can also be removed
                    // if you are appling any checks for Editting in place
                    this.ReadOnly = !value;
                }
            }
        }

        /// <summary>
        /// Clone copies Enabled explicitly. Without it, every cell cloned from a disabled template
        /// or cell would come back enabled, since the constructor sets true.
        /// </summary>
        public override object Clone()
        {
            DataGridViewCustomButtonCell cell = (DataGridViewCustomButtonCell)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }
        
        public DataGridViewCustomButtonCell()
        {
            enabledValue = true;
        }

        // Custom painting of the Cell, when disabled we will just change the rendering of the button
        // also we will draw an specific icon in the center of the cell
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue,
            string errorText,DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // This is a square for the icon: its side is the cell height minus 3, it is centred
            // horizontally and sits 1 pixel below the top. For a 100x22 cell at X=0, it is 19x19
            // at X = 0 + 50 - 11 = 39.
            Rectangle iconBounds = new Rectangle();

            iconBounds.Height = cellBounds.Height - 3;
            iconBounds.Width = cellBounds.Height - 3;
            iconBounds.X = cellBounds.X + cellBounds.Width / 2 - cellBounds.Height / 2;
            iconBounds.Y = cellBounds.Y + 1;

            // A disabled cell paints everything itself and returns, so base.Paint never runs for
            // it.
            if (!enabledValue)
            {
                // Background and border are drawn only when the grid asked for them in paintParts.
                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    SolidBrush cellBackground = new SolidBrush(cellStyle.BackColor);

                    graphics.FillRectangle(cellBackground, cellBounds);
                    cellBackground.Dispose();
                }

                if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                {
                    // Draw the cell borders.
                    PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }

                // Draw the disabled button.
                Rectangle buttonArea = cellBounds;
                // The button rectangle is shrunk by the border widths so the button does not paint
                // over the cell borders.
                Rectangle buttonAdjustment = this.BorderWidths(advancedBorderStyle);
                buttonArea.X += buttonAdjustment.X;
                buttonArea.Y += buttonAdjustment.Y;
                buttonArea.Height -= buttonAdjustment.Height;
                buttonArea.Width -= buttonAdjustment.Width;
                ButtonRenderer.DrawButton(graphics, buttonArea, PushButtonState.Disabled);

                // Draw the disabled button text.
                if (this.FormattedValue is String)
                {
                    TextRenderer.DrawText(graphics, (string)this.FormattedValue, this.DataGridView.Font, buttonArea, SystemColors.GrayText);
                }

                // Disabled cells get the error icon, and enabled cells get the WinLogo icon, both
                // in the same square over the button.
                graphics.DrawIcon(SystemIcons.Error, iconBounds);
                return;
            }

            base.Paint(graphics, clipBounds, cellBounds,
                rowIndex, elementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);

            graphics.DrawIcon(SystemIcons.WinLogo, iconBounds);
        }

    }
}
