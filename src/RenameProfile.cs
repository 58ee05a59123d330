using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    public partial class RenameProfile : Form
    {
        private Dictionary<int, string> m_dicNames;
        private int m_nKey;

        /// <summary>
        /// The dictionary holds the names already used, by key. The box starts with the name of
        /// _key; -1 asks for a new name. OK stays enabled only while the name is not empty and
        /// no other key holds it.
        /// </summary>
        public RenameProfile(Dictionary<int, string> _dicNames, int _key)
        {
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);

            m_dicNames = _dicNames;
            m_nKey = _key;
            string name;
            if (m_dicNames.TryGetValue(m_nKey, out name))
                txtName.Text = name;
            Localize();
            ValidateText();
        }

        private void Localize()
        {
            lblName.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35114);
            btnOk.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35102);
            btnCancel.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35103);
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ValidateText();
        }

        private void ValidateText()
        {
            bool result = txtName.Text.Length > 0;
            foreach (KeyValuePair<int, string> pair in m_dicNames)
            {
                if (pair.Key != m_nKey && pair.Value == txtName.Text)
                    result = false;
            }

            btnOk.Enabled = result;
        }

        public string ProfileName
        {
            get
            {
                return txtName.Text;
            }
        }
    }
}
