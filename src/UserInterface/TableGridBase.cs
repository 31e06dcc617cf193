/*
 * Base DataGridView for the designer grids. It blocks a cell edit whose text equals the sentinel
 * BPMSysInvalidateValue and supplies a fixed row height and a blank header-style cell.
 */
using System.Windows.Forms;
using BPM.Resources;

namespace XFormDesigner.Framework.UserInterface
{
    public class TableGridBase : DataGridView
    {
        public static string BPMSysInvalidateValue = "BPMSysInvalidateValue";
        protected const int RowHeight = 18;
        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            // Only an exact string match cancels; after the message, focus stays in the cell until
            // the value changes.
            if (e.FormattedValue is string formattedText && formattedText == BPMSysInvalidateValue)
            {
                MessageBox.Show(new UIStrings()["XFormDesigner.TableGrid.InvalidateValue.Text"]);
                e.Cancel = true;
            }
            base.OnCellValidating(e);
        }
        protected DataGridViewCell EmptyHeaderCell
        {
            get
            {
                // A new cell is made on each read, and its selection color matches its background
                // so selecting it shows no change.
                DataGridViewCell cell = new DataGridViewTextBoxCell();
                cell.Value = string.Empty;
                cell.Style.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ButtonFace);
                cell.Style.SelectionBackColor = cell.Style.BackColor;
                return cell;
            }
        }
    }
}
