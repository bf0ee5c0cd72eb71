/*
 * A modal dialog that creates or edits one ut_FoliosCBB record: a folio range with approval
 * number, approval date, optional series, a linked document block and a CBB image. The caller sets
 * connection and then calls addNew or load before showing the form. Both of those fill the block
 * combo through loadBlocks and create fcbb on that connection, and the Load handler reads
 * fcbb.currentAction, so fcbb must exist before the form is shown. Aceptar runs save, which runs
 * validate (field checks, the series match and the overlap query in Exists), copies the fields
 * into fcbb and calls update. The edited flag, set by the two image buttons, decides whether save
 * rereads the image file and how validate treats an empty path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using EDOInvoice;
using EDAS;
using EDAS.eMSAccess;

namespace CFDFunctions
{
public class dlgRangoFoliosCBB : System.Windows.Forms.Form
	{
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabPage1;
	private System.Windows.Forms.PictureBox picCBB;
	private System.Windows.Forms.ComboBox cmbBlockDocumentos;
	private System.Windows.Forms.TextBox txtFFinal;
	private System.Windows.Forms.TextBox txtNoAprobacion;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox txtFInicial;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.TextBox txtSerie;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Button btnQuitarImg;
	private System.Windows.Forms.TextBox txtImg;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Button btnExaminar;
	private System.Windows.Forms.Label label6;
	/// <summary>
	/// Starts false; only btnAceptar_Click sets it true, after save succeeds, and btnCancelar_Click
	/// sets it back to false.
	/// </summary>
	public bool buttonOK=false;
	private System.Windows.Forms.Button btnAceptar;
	private System.Windows.Forms.Button btnCancelar;
	private System.Windows.Forms.OpenFileDialog openFileDialog1;
	/// <summary>
	/// Must be assigned before addNew or load, because loadBlocks, Exists and fcbb all run their
	/// commands on it.
	/// </summary>
	public OleDbConnection connection;
    /// <summary>
    /// Null until addNew or load runs, and set back to null when load cannot read the record; the
    /// Load handler, validate, save and Exists all dereference it.
    /// </summary>
    public ut_FoliosCBB fcbb;
	private System.Windows.Forms.DateTimePicker dtFechaAprobacion;
	private System.Windows.Forms.Label label7;
    /// <summary>
    /// Becomes true once the user picks or removes an image; nothing in this class sets it back to
    /// false.
    /// </summary>
    private bool edited = false;

    private System.ComponentModel.IContainer components = null;

		public dlgRangoFoliosCBB()
		{
				InitializeComponent();
	 	}

    /// <summary>
    /// Prepares the dialog for a new record. connection must be set beforehand, because loadBlocks
    /// and the record object both use it.
    /// </summary>
    public void addNew()
    {
        loadBlocks();
        this.fcbb = new ut_FoliosCBB();
        this.fcbb.connection = connection;
        // validate requires an image path, and the Load handler sets today's date, when
        // fcbb.currentAction is actInsert.
        fcbb.addNew();
		// No image is shown yet, so only Examinar is available; Quitar imagen stays off until a
		// file is picked.
		this.btnExaminar.Enabled = true;
		this.btnQuitarImg.Enabled = false;
    }

    /// <summary>
    /// Fills the dialog from the record with the given key. It returns false when the record cannot
    /// be read or the image cannot be shown.
    /// </summary>
    public bool load(Int64 pk)
    {
        // Any exception, including one from the image step, ends in the catch below with false and
        // no message, and by then the controls may hold part of the record.
        try
        {
            this.loadBlocks();

            this.fcbb = new ut_FoliosCBB();
            this.fcbb.connection = connection;
            if (!fcbb.loadBySys_PK(pk))
            {
                msg("Error al cargar registro. " + fcbb.lastError, MessageBoxIcon.Exclamation);
                // Clearing fcbb marks that no record is loaded after a failed read.
                fcbb = null;
                return false;
            }

            txtSerie.Text = fcbb.uf_Serie;
            // Int64.ToString prints plain digits, the same form that the digit-only key filter
            // lets the user type.
            txtNoAprobacion.Text = fcbb.uf_NumAprobacion.ToString();
            txtFInicial.Text = fcbb.uf_FolioInicial.ToString();
            txtFFinal.Text = fcbb.uf_FolioFinal.ToString();
            dtFechaAprobacion.Value = fcbb.uf_FechaAprobacion;
            // Selection is cleared first, so a block that is no longer listed leaves the combo
            // empty and validate asks for one again.
            cmbBlockDocumentos.SelectedItem = null;
            foreach (cFieldValue row in cmbBlockDocumentos.Items)
            {
                // Item keys are held as object, so they are converted to Int64 before comparing
                // with the stored block.
                if (System.Convert.ToInt64(row.key) == this.fcbb.uf_BlockDoc)
                {
                    cmbBlockDocumentos.SelectedItem = row;
                    break;
                }
            }

            //Cargar imag
            string temp = System.IO.Path.GetTempFileName();
            // The stored image is a byte array, and PictureBox.Load takes a path, so the bytes
            // pass through a temporary file that is deleted right after loading, even when it fails.
            try
            {
                File.WriteAllBytes(temp, (byte[])fcbb.uf_CBB);
                this.picCBB.Load(temp);
            }
            finally
            {
                File.Delete(temp);
            }
            // A shown image swaps the button states, so the user must remove it before choosing
            // another.
            this.btnQuitarImg.Enabled = true;
            this.btnExaminar.Enabled = false;

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Rebuilds the block combo from BlockDocumentos joined to cDocumento, keying each item by
    /// Sys_PK. Because the combo is cleared first, a query error leaves it empty after the message
    /// is shown.
    /// </summary>
    private void loadBlocks()
    {
        try
        {
            this.cmbBlockDocumentos.Items.Clear();

            OleDbCommand cmd = connection.CreateCommand();
            // Only blocks whose uf_CFDFolio and uf_CFDI_INFO are null or 0 are offered.
            cmd.CommandText = "SELECT BlockDocumentos.Sys_PK, BlockDocumentos.Serie, cDocumento.Const AS Documento " +
                                        "FROM BlockDocumentos INNER JOIN cDocumento ON BlockDocumentos.Documento=cDocumento.ID " +
                                        "WHERE (ISNULL(BlockDocumentos.uf_CFDFolio) OR BlockDocumentos.uf_CFDFolio=0) AND " +
                                            "(ISNULL(BlockDocumentos.uf_CFDI_INFO) OR BlockDocumentos.uf_CFDI_INFO=0) " +
                                        "ORDER BY BlockDocumentos.Documento";
            cmd.CommandType = CommandType.Text;
            OleDbDataAdapter adapter = new OleDbDataAdapter(cmd);

            DataSet ds = new DataSet();
            adapter.Fill(ds);

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // The display text "Documento-Serie" is what validate splits to read the series.
                this.cmbBlockDocumentos.Items.Add(new cFieldValue(row["Sys_PK"], row["Documento"].ToString() + "-" + row["Serie"].ToString()));
            }
        }
        catch (Exception ex)
        {
            msg(ex.Message, MessageBoxIcon.Exclamation );
        }
    }

	/// <summary>
	/// Hides instead of closing, so the form and fcbb stay alive for the caller, and nothing is
	/// written to the database.
	/// </summary>
	private void btnCancelar_Click(object sender, System.EventArgs e)
	{
			this.buttonOK =false;
			this.Hide();
	}

	/// <summary>
	/// If the picture fails to load, the exception is shown and the button states and edited stay
	/// unchanged, but txtImg already holds the chosen path.
	/// </summary>
	private void btnExaminar_Click(object sender, System.EventArgs e)
	{
	try
	{
		this.openFileDialog1.FileName="";
		// Filter entries come in description|pattern pairs, so each extension is a separate choice
		// in the dialog's type list.
		this.openFileDialog1.Filter="Archivos de imágen CBB *.jpg|*.jpg|*.bmp|*.bmp|*.gif|*.gif|*.wmf|*.wmf|*.emf|*.emf|*.png|*.png";
		
		if (this.openFileDialog1.ShowDialog()==DialogResult.OK)
			{
			//Cargar imag
			this.txtImg.Text=openFileDialog1.FileName;
			this.picCBB.Load(this.txtImg.Text);
			btnQuitarImg.Enabled=true;
			btnExaminar.Enabled=false;
            edited = true;
			}
    }
    catch (Exception ex)
    {
        msg(ex.Message, MessageBoxIcon.Exclamation);
    }
}

    /// <summary>
    /// Shared by the KeyPress handlers of the approval-number box and both folio boxes. It changes
    /// the key in place rather than setting Handled.
    /// </summary>
    private void justNumbers(KeyPressEventArgs e)
    {
        switch (e.KeyChar)
        {
            case '0':
            case '1':
            case '2':
            case '3':
            case '4':
            case '5':
            case '6':
            case '7':
            case '8':
            case '9':
            // (char)8 is backspace, so it stays allowed and digits can be deleted. Any other key
            // is replaced with '\0', which the text box ignores.
            case (char)8:
                break;
            default:
                e.KeyChar = '\0';
                break;
        }
    }

	/// <summary>
	/// Each numeric box forwards to justNumbers, so the digit rule lives in one place.
	/// </summary>
	private void txtNoAprobacion_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
        justNumbers(e);
	}

	private void txtFInicial_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
        justNumbers(e);
	}

	private void txtFFinal_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
        justNumbers(e);
	}

	/// <summary>
	/// Every message in the dialog goes through here, with a fixed caption and only an OK button.
	/// </summary>
	private void msg(string s, System.Windows.Forms.MessageBoxIcon icon)
	{
		MessageBox.Show(s,"Facturación CBB",MessageBoxButtons.OK,icon);
	}

	/// <summary>
	/// Clears both the preview and the path and sets edited, so validate then demands a new file
	/// before save can succeed, for an insert or a modify alike.
	/// </summary>
	private void btnQuitarImg_Click(object sender, System.EventArgs e)
	{
			this.picCBB.Image=null;
			txtImg.Text="";
			btnExaminar.Enabled=true;
			btnQuitarImg.Enabled=false;
            edited = true;
	}

    private void btnAceptar_Click(object sender, System.EventArgs e)
    {
        // The dialog stays open when saving fails, so the user can correct the input.
        if (!save())
            return;
        // Callers read buttonOK after the dialog hides.
        buttonOK = true;
        this.Hide();
    }

    /// <summary>
    /// Returns false without writing when validate fails, when update fails or on any exception,
    /// which is shown as a message. Fields are copied into fcbb only after validation passes.
    /// </summary>
    private bool save()
    {
        try
        {
            if (!validate())
            {
                return false;
            }

            // The series is saved trimmed and upper-case, the same form validate compared.
            fcbb.uf_Serie = txtSerie.Text.Trim().ToUpper();
            fcbb.uf_NumAprobacion = System.Convert.ToInt64(txtNoAprobacion.Text);
            fcbb.uf_FolioInicial = System.Convert.ToInt64(txtFInicial.Text);
            fcbb.uf_FolioFinal = System.Convert.ToInt64(txtFFinal.Text);
            fcbb.uf_BlockDoc = System.Convert.ToInt64((cmbBlockDocumentos.SelectedItem as cFieldValue).key);
            // The picker value goes through its string form and back, so only what
            // DateTime.ToString prints in the current culture is kept, with no fractions of a
            // second.
            fcbb.uf_FechaAprobacion = Convert.ToDateTime(this.dtFechaAprobacion.Value.ToString());
            // The file is reread only after the user chose or removed an image, so an untouched
            // edit keeps the bytes loaded from the database.
            if (this.edited)
            {
                // When edited is true, validate has already rejected an empty path, so this reads
                // the file picked in btnExaminar_Click.
                fcbb.uf_CBB = File.ReadAllBytes(txtImg.Text);
            }

            // update reports failure through its return value and lastError rather than by
            // throwing.
            if (!fcbb.update())
            {
                msg("Error al guardar. " + fcbb.lastError, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            msg(ex.Message, MessageBoxIcon.Exclamation);
            return false;
        }
    }

    /// <summary>
    /// Checks run in field order and stop at the first failure, focusing that field. The overlap
    /// query runs last, only once all values parse.
    /// </summary>
    private bool validate()
    {
        if (this.txtNoAprobacion.Text.Trim() == "")
        {
            msg("Número de aprobación inválido", MessageBoxIcon.Information);
            txtNoAprobacion.Focus();
            return false;
        }

        // The empty-text check above must run first, because Convert.ToInt64 throws on an empty
        // string. Zero is rejected as a value.
        if (System.Convert.ToInt64(this.txtNoAprobacion.Text.Trim()) == 0)
        {
            msg("Número de aprobación inválido", MessageBoxIcon.Information);
            txtNoAprobacion.Focus();
            return false;
        }

        // The folio boxes follow the same empty-then-zero pattern as the approval number.
        if (this.txtFInicial.Text.Trim() == "")
        {
            msg("Folio inicial inválido", MessageBoxIcon.Information);
            txtFInicial.Focus();
            return false;
        }

        if (System.Convert.ToInt64(this.txtFInicial.Text.Trim()) == 0)
        {
            msg("Folio inicial inválido", MessageBoxIcon.Information);
            txtFInicial.Focus();
            return false;
        }

        if (this.txtFFinal.Text.Trim() == "")
        {
            msg("Folio final inválido", MessageBoxIcon.Information);
            txtFFinal.Focus();
            return false;
        }

        if (System.Convert.ToInt64(this.txtFFinal.Text.Trim()) == 0)
        {
            msg("Folio final inválido", MessageBoxIcon.Information);
            txtFFinal.Focus();
            return false;
        }

        // The combo uses DropDownList style, so a selection can only be one of the items added by
        // loadBlocks.
        if (this.cmbBlockDocumentos.SelectedItem == null)
        {
            msg("Seleccione un block de documentos", MessageBoxIcon.Information);
            this.cmbBlockDocumentos.Focus();
            return false;
        }

        // A new record always needs an image. An existing one needs a path only once the image was
        // touched (edited); otherwise the stored bytes stay.
        if ((this.txtImg.Text.Trim() == "" && edited && this.fcbb.currentAction == eTable.enumobjActions.actModify) ||
            (this.txtImg.Text.Trim() == "" && this.fcbb.currentAction == eTable.enumobjActions.actInsert))
        {
            msg("Seleccione la imagen del CBB", MessageBoxIcon.Information);
            this.btnExaminar.Focus();
            return false;
        }

        // An empty series skips the match test, so any block may be used without a series.
        if (this.txtSerie.Text.Trim() != "")
        {
            string serie = this.txtSerie.Text.Trim().ToUpper();
            string block = this.cmbBlockDocumentos.SelectedItem.ToString();
            // The combo text is built as "Documento-Serie", so the part after the first '-' is the
            // block's series. For example, "Factura-A" gives "A". A typed series must equal it,
            // ignoring case.
            if (serie != block.Split('-')[1].Trim().ToUpper())
            {
                msg("La serie asignada debe coincidir con la serie del block seleccionado", MessageBoxIcon.Information);
                txtSerie.Focus();
                return false;
            }
        }

        //Verificar si ya hay algún registro que cumpla con el rango de folios.
        if (this.Exists())
        {
            msg("El rango de folios coincide con el rango de otro registro para el block " + this.cmbBlockDocumentos.SelectedItem.ToString() + ". " +
                "El rango de folios debe ser único por cada block de documentos.", 
                 MessageBoxIcon.Information);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when the query finds another record of the same block whose range overlaps
    /// the typed one. A query error is shown and counts as no overlap, so validation then passes.
    /// </summary>
    private bool Exists()
    {
        try
        {
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            // Parsing and re-printing drops leading zeros, so "007" goes into the query as 7,
            // matching how the numeric columns compare.
            string folioInicial = System.Convert.ToInt64(this.txtFInicial.Text).ToString();
            string folioFinal = System.Convert.ToInt64(this.txtFFinal.Text).ToString();
            // The query leaves out the record being edited (its own Sys_PK) so an edit never
            // collides with itself. It looks only within the same block and reports a clash when
            // either new endpoint falls inside a stored range, or the new range encloses a stored
            // one. For example, with 100–200 stored, a new 150–300 matches because 150 lies within
            // it, and so does a new 50–300.
            cmd.CommandText = "SELECT Sys_PK FROM ut_FoliosCBB WHERE Sys_PK<>" + this.fcbb.sys_PK + " AND uf_BlockDoc=" +
                (this.cmbBlockDocumentos.SelectedItem as cFieldValue).key.ToString() +
                " AND ((uf_FolioInicial<=" + folioInicial + " AND uf_FolioFinal>=" + folioInicial + ") " +
                "OR (uf_FolioInicial<=" + folioFinal + " AND uf_FolioFinal>=" + folioFinal + ") " +
                "OR (uf_FolioInicial>=? AND uf_FolioFinal<=?))";
            // OleDb binds ? markers by position, so these two values fill the last two
            // placeholders in order, the start folio first and then the end.
            cmd.Parameters.AddWithValue("?", System.Convert.ToInt64(folioInicial));
            cmd.Parameters.AddWithValue("?", System.Convert.ToInt64(folioFinal));
            
            // ExecuteScalar gives the first column of the first row, or null when no row matches.
            // Any returned Sys_PK above zero therefore means a clash.
            object result = cmd.ExecuteScalar();
            if (Convert.IsDBNull(result) || result == null)
            {
                return false;
            }

            if (Convert.ToInt64(result) > 0)
            {
                return true;
            }

            return false;
        }
        catch (Exception ex)
        {
            msg(ex.Message, MessageBoxIcon.Exclamation);
            return false;
        }
    }

    /// <summary>
    /// Backspace is let through before the letter test, since it is not in the letter list.
    /// </summary>
    private void txtSerie_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == (char)8)
            return;

        // Only letters, including Ñ, are accepted. The key is upper-cased before the test, so
        // lowercase letters pass too.
        string valid = "ABCDEFGHIJKLMNÑOPQRSTUVWXYZ";
        if (!valid.Contains(e.KeyChar.ToString().ToUpper()))
            e.KeyChar = '\0';
    }

    /// <summary>
    /// Runs when the form is first shown, after addNew or load. If fcbb is still null, the
    /// exception is caught silently, the date keeps its default and the focus call is skipped.
    /// </summary>
    private void dlgRangoFoliosCBB_Load(object sender, EventArgs e)
    {
        try
        {
            // Short format shows only the date part in the picker.
            this.dtFechaAprobacion.Format = DateTimePickerFormat.Short;

            // Only a new record defaults the date to today. A loaded record keeps the date set in
            // load.
            if (this.fcbb.currentAction == eTable.enumobjActions.actInsert)
            {
                this.dtFechaAprobacion.Value = DateTime.Now;
            }

            // Puts the cursor in the series box when the dialog opens.
            this.txtSerie.Focus();
        }
        catch (Exception)
        {
        }
    }

    private void tabPage1_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Hide does not call this, so the controls stay valid between showings until the caller closes
    /// or disposes the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and wires the controls: the key filters on the three numeric boxes and the series
    /// box, the two image buttons, Aceptar, Cancelar and the Load handler. Quitar imagen starts
    /// disabled and the image path box is disabled and read-only, so the path only changes through
    /// the image buttons.
    /// </summary>
    private void InitializeComponent()
    {
        this.tabControl1 = new System.Windows.Forms.TabControl();
        this.tabPage1 = new System.Windows.Forms.TabPage();
        this.dtFechaAprobacion = new System.Windows.Forms.DateTimePicker();
        this.btnExaminar = new System.Windows.Forms.Button();
        this.btnQuitarImg = new System.Windows.Forms.Button();
        this.picCBB = new System.Windows.Forms.PictureBox();
        this.cmbBlockDocumentos = new System.Windows.Forms.ComboBox();
        this.txtFFinal = new System.Windows.Forms.TextBox();
        this.txtNoAprobacion = new System.Windows.Forms.TextBox();
        this.label5 = new System.Windows.Forms.Label();
        this.label7 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.txtFInicial = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.txtImg = new System.Windows.Forms.TextBox();
        this.txtSerie = new System.Windows.Forms.TextBox();
        this.label8 = new System.Windows.Forms.Label();
        this.label6 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.label1 = new System.Windows.Forms.Label();
        this.btnAceptar = new System.Windows.Forms.Button();
        this.btnCancelar = new System.Windows.Forms.Button();
        this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        this.tabControl1.SuspendLayout();
        this.tabPage1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picCBB)).BeginInit();
        this.SuspendLayout();
        // 
        // tabControl1
        // 
        this.tabControl1.Controls.Add(this.tabPage1);
        this.tabControl1.Location = new System.Drawing.Point(6, 5);
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.SelectedIndex = 0;
        this.tabControl1.Size = new System.Drawing.Size(339, 345);
        this.tabControl1.TabIndex = 2;
        // 
        // tabPage1
        // 
        this.tabPage1.Controls.Add(this.dtFechaAprobacion);
        this.tabPage1.Controls.Add(this.btnExaminar);
        this.tabPage1.Controls.Add(this.btnQuitarImg);
        this.tabPage1.Controls.Add(this.picCBB);
        this.tabPage1.Controls.Add(this.cmbBlockDocumentos);
        this.tabPage1.Controls.Add(this.txtFFinal);
        this.tabPage1.Controls.Add(this.txtNoAprobacion);
        this.tabPage1.Controls.Add(this.label5);
        this.tabPage1.Controls.Add(this.label7);
        this.tabPage1.Controls.Add(this.label2);
        this.tabPage1.Controls.Add(this.txtFInicial);
        this.tabPage1.Controls.Add(this.label4);
        this.tabPage1.Controls.Add(this.txtImg);
        this.tabPage1.Controls.Add(this.txtSerie);
        this.tabPage1.Controls.Add(this.label8);
        this.tabPage1.Controls.Add(this.label6);
        this.tabPage1.Controls.Add(this.label3);
        this.tabPage1.Controls.Add(this.label1);
        this.tabPage1.Location = new System.Drawing.Point(4, 22);
        this.tabPage1.Name = "tabPage1";
        this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
        this.tabPage1.Size = new System.Drawing.Size(331, 319);
        this.tabPage1.TabIndex = 0;
        this.tabPage1.Text = "General";
        this.tabPage1.UseVisualStyleBackColor = true;
        this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
        // 
        // dtFechaAprobacion
        // 
        this.dtFechaAprobacion.CustomFormat = "";
        this.dtFechaAprobacion.Location = new System.Drawing.Point(12, 68);
        this.dtFechaAprobacion.Name = "dtFechaAprobacion";
        this.dtFechaAprobacion.Size = new System.Drawing.Size(138, 20);
        this.dtFechaAprobacion.TabIndex = 1;
        // 
        // btnExaminar
        // 
        this.btnExaminar.Location = new System.Drawing.Point(248, 156);
        this.btnExaminar.Name = "btnExaminar";
        this.btnExaminar.Size = new System.Drawing.Size(67, 20);
        this.btnExaminar.TabIndex = 5;
        this.btnExaminar.Text = "Examinar";
        this.btnExaminar.UseVisualStyleBackColor = true;
        this.btnExaminar.Click += new System.EventHandler(this.btnExaminar_Click);
        // 
        // btnQuitarImg
        // 
        this.btnQuitarImg.Enabled = false;
        this.btnQuitarImg.Location = new System.Drawing.Point(174, 183);
        this.btnQuitarImg.Name = "btnQuitarImg";
        this.btnQuitarImg.Size = new System.Drawing.Size(139, 23);
        this.btnQuitarImg.TabIndex = 8;
        this.btnQuitarImg.Text = "Quitar imagen";
        this.btnQuitarImg.UseVisualStyleBackColor = true;
        this.btnQuitarImg.Click += new System.EventHandler(this.btnQuitarImg_Click);
        // 
        // picCBB
        // 
        this.picCBB.BackColor = System.Drawing.Color.LightSteelBlue;
        this.picCBB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.picCBB.Location = new System.Drawing.Point(12, 183);
        this.picCBB.Name = "picCBB";
        this.picCBB.Size = new System.Drawing.Size(141, 130);
        this.picCBB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picCBB.TabIndex = 45;
        this.picCBB.TabStop = false;
        // 
        // cmbBlockDocumentos
        // 
        this.cmbBlockDocumentos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbBlockDocumentos.FormattingEnabled = true;
        this.cmbBlockDocumentos.Location = new System.Drawing.Point(174, 239);
        this.cmbBlockDocumentos.Name = "cmbBlockDocumentos";
        this.cmbBlockDocumentos.Size = new System.Drawing.Size(139, 21);
        this.cmbBlockDocumentos.TabIndex = 6;
        // 
        // txtFFinal
        // 
        this.txtFFinal.Location = new System.Drawing.Point(173, 110);
        this.txtFFinal.Name = "txtFFinal";
        this.txtFFinal.Size = new System.Drawing.Size(139, 20);
        this.txtFFinal.TabIndex = 4;
        this.txtFFinal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtFFinal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFFinal_KeyPress);
        // 
        // txtNoAprobacion
        // 
        this.txtNoAprobacion.Location = new System.Drawing.Point(173, 68);
        this.txtNoAprobacion.Name = "txtNoAprobacion";
        this.txtNoAprobacion.Size = new System.Drawing.Size(139, 20);
        this.txtNoAprobacion.TabIndex = 2;
        this.txtNoAprobacion.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtNoAprobacion.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNoAprobacion_KeyPress);
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(170, 94);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(54, 13);
        this.label5.TabIndex = 39;
        this.label5.Text = "Folio final:";
        // 
        // label7
        // 
        this.label7.AutoSize = true;
        this.label7.Location = new System.Drawing.Point(10, 52);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(111, 13);
        this.label7.TabIndex = 43;
        this.label7.Text = "Fecha de aprobación:";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(170, 52);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(118, 13);
        this.label2.TabIndex = 43;
        this.label2.Text = "Número de aprobación:";
        // 
        // txtFInicial
        // 
        this.txtFInicial.Location = new System.Drawing.Point(13, 110);
        this.txtFInicial.Name = "txtFInicial";
        this.txtFInicial.Size = new System.Drawing.Size(139, 20);
        this.txtFInicial.TabIndex = 3;
        this.txtFInicial.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtFInicial.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtFInicial_KeyPress);
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(10, 94);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(61, 13);
        this.label4.TabIndex = 44;
        this.label4.Text = "Folio inicial:";
        // 
        // txtImg
        // 
        this.txtImg.Enabled = false;
        this.txtImg.Location = new System.Drawing.Point(14, 157);
        this.txtImg.MaxLength = 10;
        this.txtImg.Name = "txtImg";
        this.txtImg.ReadOnly = true;
        this.txtImg.Size = new System.Drawing.Size(228, 20);
        this.txtImg.TabIndex = 7;
        // 
        // txtSerie
        // 
        this.txtSerie.Location = new System.Drawing.Point(12, 26);
        this.txtSerie.MaxLength = 10;
        this.txtSerie.Name = "txtSerie";
        this.txtSerie.Size = new System.Drawing.Size(139, 20);
        this.txtSerie.TabIndex = 0;
        this.txtSerie.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSerie_KeyPress);
        // 
        // label8
        // 
        this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.label8.Location = new System.Drawing.Point(157, 10);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(147, 36);
        this.label8.TabIndex = 41;
        this.label8.Text = "Nota: Indicar serie solo si ha solicitado una con el SAT.";
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(171, 223);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(110, 13);
        this.label6.TabIndex = 42;
        this.label6.Text = "Block de documentos";
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(10, 141);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(133, 13);
        this.label3.TabIndex = 42;
        this.label3.Text = "Seleccionar imagen (CBB):";
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(9, 10);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(97, 13);
        this.label1.TabIndex = 4;
        this.label1.Text = "Serie (OPCIONAL):";
        // 
        // btnAceptar
        // 
        this.btnAceptar.Location = new System.Drawing.Point(207, 352);
        this.btnAceptar.Name = "btnAceptar";
        this.btnAceptar.Size = new System.Drawing.Size(66, 28);
        this.btnAceptar.TabIndex = 0;
        this.btnAceptar.Text = "&Aceptar";
        this.btnAceptar.UseVisualStyleBackColor = true;
        this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
        // 
        // btnCancelar
        // 
        this.btnCancelar.Location = new System.Drawing.Point(279, 352);
        this.btnCancelar.Name = "btnCancelar";
        this.btnCancelar.Size = new System.Drawing.Size(66, 28);
        this.btnCancelar.TabIndex = 1;
        this.btnCancelar.Text = "&Cancelar";
        this.btnCancelar.UseVisualStyleBackColor = true;
        this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
        // 
        // dlgRangoFoliosCBB
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.ClientSize = new System.Drawing.Size(353, 387);
        this.Controls.Add(this.btnAceptar);
        this.Controls.Add(this.btnCancelar);
        this.Controls.Add(this.tabControl1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "dlgRangoFoliosCBB";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Rango de folios fiscales para CBB";
        this.Load += new System.EventHandler(this.dlgRangoFoliosCBB_Load);
        this.tabControl1.ResumeLayout(false);
        this.tabPage1.ResumeLayout(false);
        this.tabPage1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picCBB)).EndInit();
        this.ResumeLayout(false);
    }
}
}
