/*
 * Small dialog that asks for a name and a destination database for a copy. The constructor
 * receives the names already used in the user database and in the project database. Whenever the
 * text or the chosen radio button changes, and once on Load, ValidateText disables OK if the name
 * is already taken in the chosen database. The caller reads copyName and Destination after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ASRepository;

namespace Autodesk.AdvanceSteel.AutoConnectionConfig
{
    public partial class Copy : Form
    {
        /// <summary>
        /// Names already present in each database. Only the values are compared; the int keys play
        /// no part here.
        /// </summary>
        private Dictionary<int, string> m_dicUsrNames;
        private Dictionary<int, string> m_dicProjNames;

        public Copy(Dictionary<int, string> _dicUsrNames, Dictionary<int, string> _dicProjNames,
            string _name)
        {
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);

            m_dicUsrNames = _dicUsrNames;
            m_dicProjNames = _dicProjNames;
            txtName.Text = _name;
            Localize();
        }
        private void Localize()
        {
            lblName.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35114);
            btnOk.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35102);
            btnCancel.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35103);
            groupBox1.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35123);
            radioButton1.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35112);
            radioButton2.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35113);
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ValidateText();
        }

        private void ValidateText()
        {
            bool result;
            // radioButton1 stands for the user database (see Destination), and radioButton2,
            // checked by default, stands for the project database. ContainsValue compares strings
            // exactly and case-sensitively, so "Beam" does not block "beam".
            if (radioButton1.Checked)
            {
                result = m_dicUsrNames.ContainsValue(txtName.Text);
            }
            else
                result = m_dicProjNames.ContainsValue(txtName.Text);

            btnOk.Enabled = !result;
        }

        private void radio_Click(object sender, EventArgs e)
        {
            ValidateText();
        }

        public string copyName
        {
            get
            {
                return txtName.Text;
            }
            protected set
            {
                txtName.Text = value;
            }
        }

        public eDatabase Destination
        {
            get
            {
                if (radioButton1.Checked)
                    return eDatabase.eUserDatabase;

                return eDatabase.eProjectDatabase;
            }
            protected set
            {
                // Keeps exactly one of the two buttons checked for either value.
                radioButton1.Checked = value == eDatabase.eUserDatabase;
                radioButton2.Checked = !radioButton1.Checked;
            }
        }

        /// <summary>
        /// When this is called before the dialog is shown, the validation in Copy_Load then checks
        /// the name against the user names.
        /// </summary>
        public void disableProjectDestination()
        {
            radioButton2.Enabled = false;
            radioButton1.Checked = true;
        }


        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Copy_Load(object sender, EventArgs e)
        {
            ValidateText();
        }
    }
}
