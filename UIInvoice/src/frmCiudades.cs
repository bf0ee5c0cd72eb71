/*
 * Keeps a three-level catalog of countries, states and cities stored in an OleDb database reached
 * through cM.connection. Countries and states appear in two combo boxes and cities in a list box,
 * and each level is queried from its table, filtered by the Sys_PK selected one level up. A change
 * of country or state cascades down through the SelectedIndexChanged handlers. Add and edit open
 * modal dlgPais, dlgEstado or dlgCiudad dialogs, and their buttonOK flag decides whether the level
 * is requeried. Delete asks cM whether dependent records exist, asks the user to confirm, then
 * loads and deletes the Pais, Estado or Ciudad entity. cM must be assigned before the form loads.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using EDAS.eMSAccess;
using EDOInvoice;

namespace UIInvoice {
    /// <summary>
    /// Besides cM, the form's only state is the selection in cmbPais, cmbEdo and lstCd. Each
    /// control's SelectedValue is the Sys_PK used to filter the next level and to open or delete a
    /// record.
    /// </summary>
    public class frmCiudades : System.Windows.Forms.Form {
        /// <summary>
        /// Public and not set by the constructor, so the caller assigns it before showing the form.
        /// Every query, dialog, usage check and message goes through it.
        /// </summary>
        public cMain cM;
        private System.Windows.Forms.ComboBox cmbPais;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbEdo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lstCd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnAdd;
        /// <summary>
        /// Wired to button1_Click in InitializeComponent, where its text is "Modificar"; it edits
        /// the selected city.
        /// </summary>
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Wired to button2_Click in InitializeComponent, where its text is "Eliminar"; it deletes
        /// the selected city.
        /// </summary>
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button btnAddP;
        private System.Windows.Forms.Button btnEditP;
        private System.Windows.Forms.Button btnDelP;
        private System.Windows.Forms.Button btnAddE;
        private System.Windows.Forms.Button btnEditE;
        private System.Windows.Forms.Button btnDelE;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// No data is loaded here; the lists are filled only when the Load event runs, after cM has
        /// been set.
        /// </summary>
        public frmCiudades() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Loading the countries rebinds cmbPais, which can raise SelectedIndexChanged and cascade
        /// into states and cities. The explicit index 0 guarantees a first selection, and it is
        /// skipped when the table is empty.
        /// </summary>
        private void frmCiudades_Load(object sender, System.EventArgs e) {
            this.loadPais();
            if (this.cmbPais.Items.Count > 0) {
                this.cmbPais.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebinds lstCd to the cities of the state selected in cmbEdo. It runs from
        /// cmbEdo_SelectedIndexChanged and again after each city add, edit or delete that returns
        /// true.
        /// </summary>
        private void loadCiudad() {
            try {
                // DataSource is cleared before Items.Clear() because WinForms throws if Items is
                // modified while a DataSource is bound.
                this.lstCd.DataSource = null;
                this.lstCd.Items.Clear();

                // With no state selected, the list stays empty and no query is run.
                if (this.cmbEdo.SelectedItem == null) { return; }

                // The command runs on the connection held by cM; this method neither opens nor
                // closes it.
                OleDbCommand _command = this.cM.connection.CreateCommand();
                // The label is the name followed by the phone code in parentheses. For example,
                // Nombre "Lima" with CodigoTel "1" shows "Lima(1)". The key stays in Sys_PK.
                _command.CommandText = "Select Sys_PK,(Nombre+'('+CodigoTel+')') AS Nombre FROM Ciudad WHERE Estado=? ORDER BY Nombre";
                // OleDb binds parameters by position, not by name, so the "?" placeholders must
                // match the order of the AddWithValue calls.
                _command.Parameters.AddWithValue("?", this.cmbEdo.SelectedValue);
                _command.CommandType = System.Data.CommandType.Text;
                // The adapter takes _command as its SelectCommand, so the state key added above is
                // sent when Fill runs.
                System.Data.OleDb.OleDbDataAdapter _adapter = new System.Data.OleDb.OleDbDataAdapter(_command);
                System.Data.DataSet _dataset = new System.Data.DataSet();
                // When the connection is closed, Fill opens it and closes it again afterwards. The
                // query's rows land in one table, read below as Tables[0].
                _adapter.Fill(_dataset);

                // DisplayMember and ValueMember are set before DataSource so the first binding
                // already uses them. SelectedValue then yields Sys_PK, which the edit and delete
                // paths convert with Convert.ToInt64.
                this.lstCd.DisplayMember = "Nombre";
                this.lstCd.ValueMember = "Sys_PK";
                // A state with no cities binds an empty table, so lstCd has no items and
                // SelectedValue stays null. The edit and delete paths check for that case.
                this.lstCd.DataSource = _dataset.Tables[0];

                _dataset = null;
                _adapter = null;
                _command = null;
            } catch (Exception ex) {
                // Errors are only shown to the user and not rethrown. The list is left unbound and
                // empty, so callers must tolerate zero items.
                this.cM.showMsg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Same clear, query and bind steps as loadCiudad, one level up, filtered by the country
        /// selected in cmbPais.
        /// </summary>
        private void loadEstado() {
            try {
                this.cmbEdo.DataSource = null;
                this.cmbEdo.Items.Clear();

                // No selected country leaves cmbEdo empty, and through the cascade the city list
                // is then emptied too.
                if (this.cmbPais.SelectedItem == null) { return; }

                OleDbCommand _command = this.cM.connection.CreateCommand();
                // The alias keeps the column name Nombre, so DisplayMember is the same string at
                // all three levels.
                _command.CommandText = "Select Sys_PK,Nombre AS Nombre FROM EdoProv WHERE IPais=? ORDER BY Nombre";
                // States are filtered by the selected country's Sys_PK, which means cmbPais must
                // be bound before this runs.
                _command.Parameters.AddWithValue("?", this.cmbPais.SelectedValue);
                _command.CommandType = System.Data.CommandType.Text;
                System.Data.OleDb.OleDbDataAdapter _adapter = new System.Data.OleDb.OleDbDataAdapter(_command);
                System.Data.DataSet _dataset = new System.Data.DataSet();
                _adapter.Fill(_dataset);

                this.cmbEdo.DisplayMember = "Nombre";
                this.cmbEdo.ValueMember = "Sys_PK";
                // A country with no states leaves cmbEdo without items and SelectedValue null.
                // addNewCd and editEstado test for that before opening a dialog.
                this.cmbEdo.DataSource = _dataset.Tables[0];

                _dataset = null;
                _adapter = null;
                _command = null;
            } catch (Exception ex) {
                // On a failed query the state list stays cleared and unbound, and the exception
                // does not reach the caller.
                this.cM.showMsg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Fills cmbPais with every row of Pais, with no filter. It runs at Load and after each
        /// country add, edit or delete that returns true.
        /// </summary>
        private void loadPais() {
            try {
                this.cmbPais.DataSource = null;
                this.cmbPais.Items.Clear();

                // No parameter is added, since the country list has no parent to filter by.
                OleDbCommand _command = this.cM.connection.CreateCommand();
                // Country labels put the phone code first, as in "(1)Name", the reverse of the
                // city format.
                _command.CommandText = "Select Sys_PK,('('+CodigoTel+')'+ Nombre) AS Nombre FROM Pais ORDER BY Nombre";
                _command.CommandType = System.Data.CommandType.Text;
                System.Data.OleDb.OleDbDataAdapter _adapter = new System.Data.OleDb.OleDbDataAdapter(_command);
                System.Data.DataSet _dataset = new System.Data.DataSet();
                _adapter.Fill(_dataset);

                this.cmbPais.DisplayMember = "Nombre";
                this.cmbPais.ValueMember = "Sys_PK";
                // Binding a non-empty table can move the selection and raise
                // cmbPais_SelectedIndexChanged, which starts the state and city reload.
                this.cmbPais.DataSource = _dataset.Tables[0];

                _dataset = null;
                _adapter = null;
                _command = null;
            } catch (Exception ex) {
                this.cM.showMsg(ex.Message, System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e) {
            // Closes the form without any save step; each add, edit or delete has already finished
            // before its list was reloaded.
            this.Close();
        }

        /// <summary>
        /// This drives the cascade: a country change reloads its states and selects the first, then
        /// the cities through cmbEdo_SelectedIndexChanged, which rebinding the states need not raise.
        /// </summary>
        private void cmbPais_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.loadEstado();
            // Index 0 is the first state by name, because loadEstado sorts by Nombre.
            if (this.cmbEdo.Items.Count > 0) {
                this.cmbEdo.SelectedIndex = 0;
            }
            this.cmbEdo_SelectedIndexChanged(this.cmbEdo, e);
        }

        /// <summary>
        /// This is the second link of the cascade. An empty state list leaves the city list empty.
        /// </summary>
        private void cmbEdo_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.loadCiudad();
            // Selecting the first city gives the edit and delete actions a SelectedValue without a
            // click on the list.
            if (this.lstCd.Items.Count > 0) {
                this.lstCd.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns true only when the dialog was accepted, and callers reload the list only in that
        /// case. A state must be selected because its key becomes the new city's parent.
        /// </summary>
        private bool addNewCd() {
            // SelectedValue is null when cmbEdo is empty or unbound, for example after choosing a
            // country with no states.
            if (this.cmbEdo.SelectedValue == null) {
                this.cM.showMsg("Seleccione un estado", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            dlgCiudad dlg = new dlgCiudad();
            dlg.cM = this.cM;

            // Convert.ToInt64 turns the bound Sys_PK value into the long key passed to addNew as
            // the new city's state.
            dlg.addNew(Convert.ToInt64(this.cmbEdo.SelectedValue));
            // ShowDialog blocks until the user closes the dialog, so buttonOK holds the final
            // answer on the next line.
            dlg.ShowDialog();
            // buttonOK is read before Close(), which is why the result survives the dialog being
            // closed.
            bool _ret = dlg.buttonOK;
            dlg.Close();
            dlg = null;
            return _ret;
        }

        /// <summary>
        /// Opens dlgCiudad on the selected city's key and returns the dialog's buttonOK, like
        /// addNewCd.
        /// </summary>
        private bool editCd() {
            if (this.lstCd.SelectedValue == null) {
                this.cM.showMsg("Seleccione una ciudad", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            dlgCiudad dlg = new dlgCiudad();
            dlg.cM = this.cM;

            // The key comes from lstCd's ValueMember, Sys_PK, not from the displayed "Name(code)"
            // text.
            dlg.load(Convert.ToInt64(this.lstCd.SelectedValue));
            dlg.ShowDialog();
            bool _ret = dlg.buttonOK;
            dlg.Close();
            dlg = null;
            return _ret;
        }

        /// <summary>
        /// Deletes the selected city after three checks in this order: a city is selected,
        /// cM.ciudadEnUso reports it unused, and the user answers Yes. It returns true only when
        /// delete() succeeds.
        /// </summary>
        private bool deleteCd() {
            if (this.lstCd.SelectedValue == null) {
                this.cM.showMsg("Seleccione una ciudad", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            //buscar en domicilios si la ciudad esta en uso

            if (this.cM.ciudadEnUso(Convert.ToInt64(this.lstCd.SelectedValue))) {
                // The refusal ends the method with false, so nothing is deleted and the list is
                // not reloaded.
                this.cM.showMsg("No se posible eliminar este elemento porque está relacionado a un registro de domicilio.", System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            // The usage check runs before the confirmation, so the user is never asked to confirm
            // a delete that would be refused.
            if (MessageBox.Show("¿Está seguro que desea eliminar el elemento seleccionado.?", this.cM.applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                // Answering No cancels quietly, with no message.
                return false;
            }

            // The record is loaded by key before delete(). A failed load or delete shows lastError
            // and returns false, so the list is not reloaded.
            Ciudad _ciudad = new Ciudad();
            // The entity works on the same connection as the list queries, so the next loadCiudad
            // reads the table after the delete.
            _ciudad.connection = this.cM.connection;
            // On false, lastError from the entity is appended to the message shown to the user.
            bool _ret = _ciudad.loadBySys_PK(Convert.ToInt64(this.lstCd.SelectedValue));
            if (!_ret) {
                this.cM.showMsg("Error al cargar registro. " + _ciudad.lastError, System.Windows.Forms.MessageBoxIcon.Exclamation);
                _ciudad  = null;
                return false;
            }
            _ret = _ciudad.delete();
            if (!_ret) {
                this.cM.showMsg("Error al eliminar registro. " + _ciudad.lastError, System.Windows.Forms.MessageBoxIcon.Exclamation);
                _ciudad  = null;
                return false;
            }

            _ciudad  = null;
            return true;
        }

        /// <summary>
        /// Add, edit and delete share one pattern: the helper returns true only after a change, and
        /// only then is the city list requeried for the state that is still selected.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e) {
            if (this.addNewCd()) {
                this.loadCiudad();
            }
        }

        /// <summary>
        /// Runs for the "Modificar" city button and for a double-click on the list.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e) {
            if (this.editCd()) {
                this.loadCiudad();
            }
        }

        /// <summary>
        /// Runs for the "Eliminar" city button; the list is reloaded only if the row was deleted.
        /// </summary>
        private void button2_Click(object sender, System.EventArgs e) {
            if (this.deleteCd()) {
                this.loadCiudad();
            }
        }

        /// <summary>
        /// Wired to lstCd.DoubleClick in InitializeComponent.
        /// </summary>
        private void lstCd_DoubleClick(object sender, System.EventArgs e) {
            // Double-clicking a city reuses the edit button's path, including its "no selection"
            // message.
            this.button1_Click(this, new EventArgs());
        }

        //pais

        private bool addNewPais() {
            // A country needs no parent key, so no selection is checked here.
            dlgPais dlg = new dlgPais();
            dlg.cM = this.cM;

            // addNew takes no key here, while the state and city dialogs receive their parent's
            // Sys_PK.
            dlg.addNew();
            dlg.ShowDialog();
            bool _ret = dlg.buttonOK;
            dlg.Close();
            dlg = null;
            return _ret;
        }

        /// <summary>
        /// Edits the selected country. A true result triggers loadPais, which rebinds cmbPais and
        /// can move its selection.
        /// </summary>
        private bool editPais() {
            if (this.cmbPais.SelectedValue == null) {
                this.cM.showMsg("Seleccione un país", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            dlgPais dlg = new dlgPais();
            dlg.cM = this.cM;

            dlg.load(Convert.ToInt64(this.cmbPais.SelectedValue));
            dlg.ShowDialog();
            bool _ret = dlg.buttonOK;
            dlg.Close();
            dlg = null;
            return _ret;
        }

        /// <summary>
        /// Same checks and order as deleteCd. Here cM.paisEnUso blocks a country that is still
        /// referenced, as the message below states, by a state record.
        /// </summary>
        private bool deletePais() {
            if (this.cmbPais.SelectedValue == null) {
                this.cM.showMsg("Seleccione un país", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            //buscar en Estado, si el pais esta en uso

            if (this.cM.paisEnUso(Convert.ToInt64(this.cmbPais.SelectedValue))) {
                this.cM.showMsg("No se posible eliminar este elemento porque está relacionado a un registro de estado.", System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            if (MessageBox.Show("¿Está seguro que desea eliminar el elemento seleccionado.?", this.cM.applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                return false;
            }

            Pais _pais = new Pais();
            _pais.connection = this.cM.connection;
            // The country's key comes from cmbPais's ValueMember, Sys_PK, not from the
            // "(code)Name" label.
            bool _ret = _pais.loadBySys_PK(Convert.ToInt64(this.cmbPais.SelectedValue));
            if (!_ret) {
                this.cM.showMsg("Error al cargar registro. " + _pais.lastError, System.Windows.Forms.MessageBoxIcon.Exclamation);
                _pais = null;
                return false;
            }
            _ret = _pais.delete();
            if (!_ret) {
                this.cM.showMsg("Error al eliminar registro. " + _pais.lastError, System.Windows.Forms.MessageBoxIcon.Exclamation);
                _pais = null;
                return false;
            }

            _pais = null;
            return true;
        }

        private void btnAddP_Click(object sender, System.EventArgs e) {
            if (this.addNewPais()) {
                // After a reload the selection is left to the binding. The state and city lists
                // follow only if SelectedIndexChanged fires.
                this.loadPais();
            }
        }

        /// <summary>
        /// An edit can change the name or the phone code, and both appear in the label, so the
        /// country list is rebuilt from the table.
        /// </summary>
        private void btnEditP_Click(object sender, System.EventArgs e) {
            if (this.editPais()) {
                this.loadPais();
            }
        }

        /// <summary>
        /// After a delete the removed country disappears from cmbPais. Its states and cities follow
        /// only if the rebinding raises SelectedIndexChanged.
        /// </summary>
        private void btnDelP_Click(object sender, System.EventArgs e) {
            if (this.deletePais()) {
                this.loadPais();
            }
        }

        //estado
        private bool addNewEstado() {
            // Without a selected country, this returns false without any message, so the button
            // does nothing.
            if (this.cmbPais.SelectedValue == null) { return false; }

            // Same dialog lifecycle as the city and country helpers: assign cM, prepare the
            // record, show it modally, read buttonOK, then close.
            dlgEstado dlg = new dlgEstado();
            dlg.cM = this.cM;

            // The new state is created under the currently selected country's Sys_PK.
            dlg.addNew(Convert.ToInt64(this.cmbPais.SelectedValue));
            dlg.ShowDialog();
            bool _ret = dlg.buttonOK;
            dlg.Close();
            dlg = null;
            return _ret;
        }

        /// <summary>
        /// Edits the selected state and reports buttonOK; a true result reloads only cmbEdo, not
        /// the country list.
        /// </summary>
        private bool editEstado() {
            if (this.cmbEdo.SelectedValue == null) {
                this.cM.showMsg("Seleccione un Estado", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            dlgEstado dlg = new dlgEstado();
            dlg.cM = this.cM;

            dlg.load(Convert.ToInt64(this.cmbEdo.SelectedValue));
            dlg.ShowDialog();
            bool _ret = dlg.buttonOK;
            dlg.Close();
            dlg = null;
            return _ret;
        }

        /// <summary>
        /// Same checks and order as deleteCd. Here cM.estadoEnUso blocks a state that is still
        /// referenced, as the message below states, by a city record.
        /// </summary>
        private bool deleteEstado() {
            if (this.cmbEdo.SelectedValue == null) {
                this.cM.showMsg("Seleccione un Estado", System.Windows.Forms.MessageBoxIcon.Asterisk);
                return false;
            }

            //buscar en ciudad, si el Estado esta en uso

            if (this.cM.estadoEnUso(Convert.ToInt64(this.cmbEdo.SelectedValue))) {
                this.cM.showMsg("No se posible eliminar este elemento porque está relacionado a un registro de ciudad.", System.Windows.Forms.MessageBoxIcon.Exclamation);
                return false;
            }
            if (MessageBox.Show("¿Está seguro que desea eliminar el elemento seleccionado.?", this.cM.applicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                return false;
            }

            Estado _estado = new Estado();
            _estado.connection = this.cM.connection;
            // The key is the state's Sys_PK from cmbEdo's ValueMember.
            bool _ret = _estado.loadBySys_PK(Convert.ToInt64(this.cmbEdo.SelectedValue));
            if (!_ret) {
                this.cM.showMsg("Error al cargar registro. " + _estado.lastError, System.Windows.Forms.MessageBoxIcon.Exclamation);
                _estado = null;
                return false;
            }
            _ret = _estado.delete();
            if (!_ret) {
                this.cM.showMsg("Error al eliminar registro. " + _estado.lastError, System.Windows.Forms.MessageBoxIcon.Exclamation);
                _estado = null;
                return false;
            }

            _estado = null;
            return true;
        }

        private void btnAddE_Click(object sender, System.EventArgs e) {
            if (this.addNewEstado()) {
                // Reloading the states does not explicitly select an item. The city list is
                // refreshed only if the rebinding raises SelectedIndexChanged.
                this.loadEstado();
            }
        }

        /// <summary>
        /// Rebuilds the state labels after an edit, using the country that is still selected in
        /// cmbPais.
        /// </summary>
        private void btnEditE_Click(object sender, System.EventArgs e) {
            if (this.editEstado()) {
                this.loadEstado();
            }
        }

        /// <summary>
        /// Requeries the states of the current country so the deleted one is no longer listed.
        /// </summary>
        private void btnDelE_Click(object sender, System.EventArgs e) {
            if (this.deleteEstado()) {
                this.loadEstado();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components is released only when disposing is true, that is, from an explicit
            // Dispose call and not from finalization.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.cmbPais = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbEdo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lstCd = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.btnAddP = new System.Windows.Forms.Button();
            this.btnEditP = new System.Windows.Forms.Button();
            this.btnDelP = new System.Windows.Forms.Button();
            this.btnAddE = new System.Windows.Forms.Button();
            this.btnEditE = new System.Windows.Forms.Button();
            this.btnDelE = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbPais
            // 
            this.cmbPais.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPais.FormattingEnabled = true;
            this.cmbPais.Location = new System.Drawing.Point(15, 36);
            this.cmbPais.Name = "cmbPais";
            this.cmbPais.Size = new System.Drawing.Size(281, 21);
            this.cmbPais.TabIndex = 0;
            this.cmbPais.SelectedIndexChanged += new System.EventHandler(this.cmbPais_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "País:";
            // 
            // cmbEdo
            // 
            this.cmbEdo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEdo.FormattingEnabled = true;
            this.cmbEdo.Location = new System.Drawing.Point(15, 94);
            this.cmbEdo.Name = "cmbEdo";
            this.cmbEdo.Size = new System.Drawing.Size(280, 21);
            this.cmbEdo.TabIndex = 0;
            this.cmbEdo.SelectedIndexChanged += new System.EventHandler(this.cmbEdo_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Estado:";
            // 
            // lstCd
            // 
            this.lstCd.FormattingEnabled = true;
            this.lstCd.Location = new System.Drawing.Point(14, 165);
            this.lstCd.Name = "lstCd";
            this.lstCd.Size = new System.Drawing.Size(281, 277);
            this.lstCd.TabIndex = 2;
            this.lstCd.DoubleClick += new System.EventHandler(this.lstCd_DoubleClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 141);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Ciudad:";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(222, 448);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Cerrar";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(100, 136);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(65, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Agregar";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(165, 136);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(65, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Modificar";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(230, 136);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(65, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = "Eliminar";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnAddP
            // 
            this.btnAddP.Location = new System.Drawing.Point(102, 12);
            this.btnAddP.Name = "btnAddP";
            this.btnAddP.Size = new System.Drawing.Size(65, 23);
            this.btnAddP.TabIndex = 4;
            this.btnAddP.Text = "Agregar";
            this.btnAddP.UseVisualStyleBackColor = true;
            this.btnAddP.Click += new System.EventHandler(this.btnAddP_Click);
            // 
            // btnEditP
            // 
            this.btnEditP.Location = new System.Drawing.Point(167, 12);
            this.btnEditP.Name = "btnEditP";
            this.btnEditP.Size = new System.Drawing.Size(65, 23);
            this.btnEditP.TabIndex = 4;
            this.btnEditP.Text = "Modificar";
            this.btnEditP.UseVisualStyleBackColor = true;
            this.btnEditP.Click += new System.EventHandler(this.btnEditP_Click);
            // 
            // btnDelP
            // 
            this.btnDelP.Location = new System.Drawing.Point(232, 12);
            this.btnDelP.Name = "btnDelP";
            this.btnDelP.Size = new System.Drawing.Size(65, 23);
            this.btnDelP.TabIndex = 4;
            this.btnDelP.Text = "Eliminar";
            this.btnDelP.UseVisualStyleBackColor = true;
            this.btnDelP.Click += new System.EventHandler(this.btnDelP_Click);
            // 
            // btnAddE
            // 
            this.btnAddE.Location = new System.Drawing.Point(102, 68);
            this.btnAddE.Name = "btnAddE";
            this.btnAddE.Size = new System.Drawing.Size(65, 23);
            this.btnAddE.TabIndex = 4;
            this.btnAddE.Text = "Agregar";
            this.btnAddE.UseVisualStyleBackColor = true;
            this.btnAddE.Click += new System.EventHandler(this.btnAddE_Click);
            // 
            // btnEditE
            // 
            this.btnEditE.Location = new System.Drawing.Point(167, 68);
            this.btnEditE.Name = "btnEditE";
            this.btnEditE.Size = new System.Drawing.Size(65, 23);
            this.btnEditE.TabIndex = 4;
            this.btnEditE.Text = "Modificar";
            this.btnEditE.UseVisualStyleBackColor = true;
            this.btnEditE.Click += new System.EventHandler(this.btnEditE_Click);
            // 
            // btnDelE
            // 
            this.btnDelE.Location = new System.Drawing.Point(232, 68);
            this.btnDelE.Name = "btnDelE";
            this.btnDelE.Size = new System.Drawing.Size(65, 23);
            this.btnDelE.TabIndex = 4;
            this.btnDelE.Text = "Eliminar";
            this.btnDelE.UseVisualStyleBackColor = true;
            this.btnDelE.Click += new System.EventHandler(this.btnDelE_Click);
            // 
            // frmCiudades
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(310, 473);
            this.Controls.Add(this.btnDelE);
            this.Controls.Add(this.btnDelP);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnEditE);
            this.Controls.Add(this.btnAddE);
            this.Controls.Add(this.btnEditP);
            this.Controls.Add(this.btnAddP);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lstCd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbEdo);
            this.Controls.Add(this.cmbPais);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmCiudades";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Catálogo de ciudades";
            this.Load += new System.EventHandler(this.frmCiudades_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
