// Stands in for the host's parameter pages of a rule: the filer's names and values in a grid,
// editable and open to new rows unless read-only, written back into the filer on OK.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace HostProgram
{
    public class SituationPages : Form
    {
        private readonly Filer m_filer;
        private readonly DataGridView m_grid = new DataGridView();

        public SituationPages(Filer filer, string ruleInternalName, bool readOnly)
        {
            m_filer = filer;
            Text = ruleInternalName;
            ClientSize = new System.Drawing.Size(360, 240);
            StartPosition = FormStartPosition.CenterParent;

            m_grid.Dock = DockStyle.Fill;
            m_grid.Columns.Add("Name", "Name");
            m_grid.Columns.Add("Value", "Value");
            m_grid.ReadOnly = readOnly;
            m_grid.AllowUserToAddRows = !readOnly;
            for (int i = 0; i + 1 < filer.Length(); i += 2)
                m_grid.Rows.Add(filer.getData(i), Convert.ToString(filer.getData(i + 1), CultureInfo.CurrentCulture));

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(m_grid);
            Controls.Add(ok);
            AcceptButton = ok;
            ok.Click += OnOk;
        }

        /// <summary>
        /// A whole number goes back as int, a decimal as double, anything else as text.
        /// </summary>
        private void OnOk(object sender, EventArgs e)
        {
            m_grid.EndEdit();
            foreach (DataGridViewRow row in m_grid.Rows)
            {
                string name = row.Cells[0].Value as string;
                string text = Convert.ToString(row.Cells[1].Value);
                if (row.IsNewRow || string.IsNullOrEmpty(name))
                    continue;
                int whole;
                double number;
                if (int.TryParse(text, out whole))
                    m_filer.writeItem(whole, name);
                else if (double.TryParse(text, out number))
                    m_filer.writeItem(number, name);
                else
                    m_filer.writeItem(text, name);
            }
        }
    }
}
