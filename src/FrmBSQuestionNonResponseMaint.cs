/*
 * Edits one non-response type record on top of the shared maintenance base form. Load fills the
 * fields from storage only when pubQuestionNonResponseType holds an existing key; SaveAndClose
 * checks that code and description are filled, gives a new record a key from the system table,
 * stamps user, machine and time, prepends a log line and then hands over to the base save.
 */
using BeterSysDataLayer;
using ScriptaUtil;
using System;
using System.Windows.Forms;

namespace BeterSysUtil
{
    public partial class FrmBSQuestionNonResponseMaint : FrmBSScriptaMaintLogFields
    {
        /// <summary>
        /// -1 marks a new record, so Load leaves the fields empty.
        /// </summary>
        public int pubQuestionNonResponseType = -1;

        public FrmBSQuestionNonResponseMaint()
        {
            InitializeComponent();
            this.Vestiging = Program.Vestiging;
        }
        protected async override void SaveAndClose()
        {
            if (tbQuestionNonResponseTypeCode.Text == "")
            {
                ScriptaMessageBoxNew.Show("Geef nog een code aan dit non-reponse type");
                tbQuestionNonResponseTypeCode.Select();
                return;
            }
            if (tbQuestionNonResponseTypeDescription.Text == "")
            {
                ScriptaMessageBoxNew.Show("Geef nog een omschrijving voor dit non-response type");
                return;
            }
            if (tbScriptaKeyValue.Text == "")
            {
                // An empty key means a new record; a key is fetched by table name before saving.
                tbScriptaKeyValue.Text = (await DataTabellen.HaalSysteemTabelIntOpNaam("QuestionNonResponseType")).ToString();
            }
            tbScriptaGebruiker.Text = ScriptaUtil.Program.Gebruiker;
            tbScriptaComputer.Text = System.Environment.MachineName;
            tbScriptaDatum.Text = ScriptaMySql.MaakMySqlDatumTijd(DateTime.Now, false);

            // Newest entry first: with an earlier note present, the result is the new date, user,
            // code and description line, a line break, then the old note.
            tbScriptaLogAantekening.Text = tbScriptaDatum.Text + ", " + tbScriptaGebruiker.Text + ", " + tbQuestionNonResponseTypeCode.Text + ", " + tbQuestionNonResponseTypeDescription.Text
                + (tbScriptaLogAantekening.Text == "" ? "" : "\r\n" + tbScriptaLogAantekening.Text);
            base.SaveAndClose();
        }

        private void tbQuestionNonResponseTypeCode_Leave(object sender, EventArgs e)
        {
            // Codes are kept upper case, so "ab" becomes "AB" when focus leaves the box.
            tbQuestionNonResponseTypeCode.Text = tbQuestionNonResponseTypeCode.Text.ToUpper();
        }

        private async void FrmBSQuestionNonResponseMaint_Load(object sender, EventArgs e)
        {
            if (pubQuestionNonResponseType > -1)
            {
                await Formulieren.LaadStamgegevensAsync(this, pubQuestionNonResponseType, "", -2);
            }
        }
    }


}
