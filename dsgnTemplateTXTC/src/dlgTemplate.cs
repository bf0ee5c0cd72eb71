/*
 * Edits a print template as an RTF document in a TX Text Control editor, and lists the template's
 * record sources so their columns can be placed in the document as named text fields. The caller
 * must set cM, connection and template before the form loads: Load reads the document from
 * template.Archivo, with the path macro replaced, and queries the DPlantilla rows for
 * template.sys_PK. Choosing a source runs its stored SQL only to get column names, and the chosen
 * column becomes a field named "source@column", or "source>column" when the cursor is inside a
 * record-list table. Record-list tables are marked by table IDs between idTableRecordList and
 * max_idTableRecordList, and last_idTableRecordList tracks the next free ID. Save writes the
 * editor back to the same resolved path it was loaded from.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using TXTextControl;
using EDAS;
using EDOInvoice;

using System.Drawing.Printing;
using System.IO;

namespace dsgnTemplateTXTC
{
    public partial class dlgTemplate : Form
    {
        /// <summary>
        /// Must be assigned before the form is shown; Load reads its template path members through
        /// editTemplate, and later handlers call its preview, message and template-info members.
        /// </summary>
        public cMain cM;
        /// <summary>
        /// Must already be open when Load runs, because loadDTemplate executes a query on it
        /// straight away; this form never opens or closes it.
        /// </summary>
        public OleDbConnection connection;
        /// <summary>
        /// Supplies Archivo for load and save, sys_PK for the source query, and Nombre for preview,
        /// print and template properties.
        /// </summary>
        public Plantilla template;
        public String Divisa;
        /// <summary>
        /// First table ID that marks a record-list table; IDs from here up to max_idTableRecordList
        /// inclusive count as record lists, and fields inserted inside them use '&gt;' instead of
        /// '@'.
        /// </summary>
        public int idTableRecordList = 100;
        public int max_idTableRecordList = 200;
        /// <summary>
        /// Number of record-list ID slots in use, so a new list gets ID idTableRecordList + this
        /// value; with tables 100 and 102 in the loaded file it becomes 3, and the next list gets
        /// 103.
        /// </summary>
        int last_idTableRecordList = 0;
        public enum systemFields
        {
            cFecha,
            cHora,
            cFechaHora
        }
        public dlgTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The rulers, button bar and status bar must be attached to the editor here, because the
        /// designer only places them on the panel.
        /// </summary>
        private void dlgTemplate_Load(object sender, EventArgs e)
        {
            textControl.ButtonBar = buttonBar1;
            textControl.RulerBar = rulerBar1;
            textControl.VerticalRulerBar = rulerBar2;
            textControl.StatusBar = statusBar1;
            textControl.EditMode = TXTextControl.EditMode.Editable;
            
            // The document is loaded first so that last_idTableRecordList reflects the tables
            // already in the file before any new record list is added.
            editTemplate();
            loadDTemplate();
        }

        /// <summary>
        /// Returns true whether or not the file exists; when it is missing, the editor stays empty
        /// and last_idTableRecordList stays at 0.
        /// </summary>
        bool editTemplate()
        {
            // Archivo may contain cM.macroTemplatePath, which is swapped for cM.valueTemplatePath;
            // save applies the same replacement, so both read and write the same file.
            if (File.Exists(template.Archivo.Replace(cM.macroTemplatePath,cM.valueTemplatePath)))
            {

                textControl.Load(template.Archivo.Replace(cM.macroTemplatePath, cM.valueTemplatePath), StreamType.RichTextFormat);

                // Fields in a stored template are made editable after loading.
                foreach (TextField t in textControl.TextFields)
                {
                        t.Editable = true;
                }
                // Scans every table and keeps the highest offset + 1 inside the record-list range;
                // tables with IDs outside the range are ignored.
                foreach (Table t in textControl.Tables)
                {
                    if (t.ID >= idTableRecordList && t.ID <= max_idTableRecordList)
                    {
                        if (t.ID - idTableRecordList + 1 > last_idTableRecordList) last_idTableRecordList = t.ID - idTableRecordList + 1;
                    }
                }
            }
            return true;
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            save();
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            addDTemplate();
        }
        /// <summary>
        /// Overwrites the template file in RTF without any check. Exceptions from Save are not
        /// caught here.
        /// </summary>
        void save()
        {
            textControl.Save(template.Archivo.Replace(cM.macroTemplatePath, cM.valueTemplatePath), StreamType.RichTextFormat);
        }
        /// <summary>
        /// Rebuilds the source combo from DPlantilla, then reselects by position rather than by
        /// key. After a delete, the item that moved into the old slot gets selected, or nothing is
        /// selected if the list became shorter than that position.
        /// </summary>
        bool loadDTemplate()
        {
            try
            {
                int cIndex = toolStripCmbDTemplate.SelectedIndex;
                // With nothing selected, as on the first load, index 0 is used so the first source
                // is picked.
                if (cIndex < 0) {
                    cIndex = 0;
                }
                toolStripCmbDTemplate.Items.Clear();
                OleDbCommand Command = connection.CreateCommand();
                Command.CommandType = System.Data.CommandType.Text;
                // OleDb binds '?' parameters by position, so the parameter name given below has no
                // effect.
                Command.CommandText = "SELECT Sys_PK, Nombre, SqlInfo FROM DPlantilla  WHERE IPlantilla=? ORDER BY Nombre";
                Command.Parameters.AddWithValue("@IPlantilla", template.sys_PK);
                OleDbDataReader Reader = Command.ExecuteReader();
                if (Reader == null)
                {
                    MessageBox.Show("Error al consultar base de datos.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (Reader.HasRows)
                {
                    while (Reader.Read())
                    {
                        // Stores Sys_PK as key and SqlInfo as tag; loadDTFields and the edit and
                        // delete methods read them back from the selected item.
                        toolStripCmbDTemplate.Items.Add(new cFieldValue(Reader.GetValue(0), Reader.GetValue(1), Reader.GetValue(2)));
                    }
                }
                Reader.Close();
                Reader.Dispose();
                Reader = null;
                // Setting SelectedIndex raises SelectedIndexChanged, which reloads the field combo
                // through loadDTFields.
                if (cIndex >= 0 && toolStripCmbDTemplate.Items.Count > 0 && cIndex < toolStripCmbDTemplate.Items.Count)
                {
                    toolStripCmbDTemplate.SelectedIndex = cIndex;
                }
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show("Error " + err.Message, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
        /// <summary>
        /// Fills the field combo with the column names of the selected source's stored SQL. Each
        /// entry carries the column ordinal as key and the source Sys_PK as tag. No rows are read.
        /// </summary>
        bool loadDTFields()
        {
            try
            {
                toolStripCmbFields.Items.Clear();
                if (toolStripCmbDTemplate.SelectedItem == null) {
                    return false;
                }
                Int64 cSys_PK = Convert.ToInt64(((cFieldValue)toolStripCmbDTemplate.SelectedItem).key);
                string cSqlinfo = ((cFieldValue)toolStripCmbDTemplate.SelectedItem).tag.ToString();
                OleDbCommand Command = connection.CreateCommand();
                Command.CommandType = System.Data.CommandType.Text;
                // The primary-key macro is replaced with "0" so the query can run just to expose
                // its columns; the rest of the stored SQL is executed as text exactly as saved.
                Command.CommandText = cSqlinfo.Replace(cM.primaryKeyMacro, "0");
                OleDbDataReader Reader = Command.ExecuteReader();
                if (Reader == null)
                {
                    MessageBox.Show("Error al consultar base de datos.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                for (int c = 0;c < Reader.FieldCount; c++)
                {
                    toolStripCmbFields.Items.Add(new cFieldValue(c, Reader.GetName(c), cSys_PK));
                }
                Reader.Close();
                Reader.Dispose();
                Reader = null;
                if (toolStripCmbFields.Items.Count > 0)
                {
                    toolStripCmbFields.SelectedIndex = 0;
                }
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show("Error " + err.Message, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
        /// <summary>
        /// Opens the source dialog in add mode, and reloads the combo only if the dialog reports
        /// OK.
        /// </summary>
        bool addDTemplate()
        {
            dlgDTemplate dlg = new dlgDTemplate();
            Boolean ret = false;
            dlg.connection = connection;
            dlg.primaryKeyMacro = cM.primaryKeyMacro;
            dlg.template = template;
            dlg.addNew();
            dlg.ShowDialog();
            if (dlg.buttonOK == true)
            {
                loadDTemplate();
                ret = true;
            }
            dlg.Close();
            dlg.Dispose();
            dlg = null;
            return ret;
        }
        
        /// <summary>
        /// Returns false without showing the dialog when the selected source cannot be loaded by
        /// its Sys_PK.
        /// </summary>
        bool editDTemplate()
        {
            if (toolStripCmbDTemplate.SelectedItem == null)
            {
                MessageBox.Show("Seleccione un elemento de la lista.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            bool ret = false;
            dlgDTemplate dlg = new dlgDTemplate();
            dlg.template = template;
            dlg.primaryKeyMacro = cM.primaryKeyMacro;
            dlg.connection = connection;
            if (dlg.load(Convert.ToInt64(((cFieldValue)toolStripCmbDTemplate.SelectedItem).key)) == false) return false;
            dlg.ShowDialog();
            if (dlg.buttonOK == true)
            {
                loadDTemplate();
                ret = true;
            }
            dlg.Close();
            dlg.Dispose();
            dlg = null;
            return ret;
        }
        /// <summary>
        /// Asks for confirmation, loads the DPlantilla row by the selected key and deletes it. If
        /// the row does not load, it returns false with no message.
        /// </summary>
        bool deleteDTemplate()
        {
            if (toolStripCmbDTemplate.SelectedItem == null)
            {
                MessageBox.Show("Seleccione un elemento de la lista.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (MessageBox.Show("¿Está seguro que desea eliminar el elemento selecionado?", "Plantillas", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) {
                return false;
            }
            DPlantilla dp = new DPlantilla();
            dp.connection = connection;
            if (dp.loadBySys_PK(Convert.ToInt64(((cFieldValue)toolStripCmbDTemplate.SelectedItem).key)))
            {
                if (dp.delete() == false)
                {
                    MessageBox.Show("Error al eliminar. " + dp.lastError, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                loadDTemplate();
                return true;
            }
            else {
                return false;
            }
        }
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            editDTemplate();
        }

        private void toolStripCmbDTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadDTFields();
        }

        private void toolAddField_Click(object sender, EventArgs e)
        {
            addTextField();
        }
        /// <summary>
        /// Inserts a field at the cursor named after the selected source and column, for example
        /// source "Cliente" and column "Nombre" give "Cliente@Nombre", or "Cliente&gt;Nombre"
        /// inside a record-list table. Text is set to the same value so the name shows in the
        /// document.
        /// </summary>
        bool addTextField()
        {
            try
            {
                if (toolStripCmbDTemplate.SelectedItem == null) {
                    MessageBox.Show("Seleccione un origen de registros.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                if (toolStripCmbFields.SelectedItem == null)
                {
                    MessageBox.Show("Seleccione un elemento de la lista.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                TXTextControl.TextField f = new TXTextControl.TextField();
                f.Deleteable = true;
                f.Editable = true;
                f.ShowActivated = true;
                if (cursorInTableRecordList()) {
                    f.Name = toolStripCmbDTemplate.Text + ">" + toolStripCmbFields.Text;
                }
                else {
                    f.Name = toolStripCmbDTemplate.Text + "@" + toolStripCmbFields.Text;
                }
                f.Text = f.Name;
                textControl.TextFields.Add(f);
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show("Error " + err.Message, "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Tables.GetItem() gives the table at the current input position, or null outside a table.
        /// Any exception counts as not being in a record list.
        /// </summary>
        private bool cursorInTableRecordList()
        {
            try
            {
                Table t = textControl.Tables.GetItem();
                if (t != null)
                {
                    if (t.ID >= idTableRecordList && t.ID <= max_idTableRecordList)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Only matches the exact ID idTableRecordList, so it finds the first record list and none
        /// of the later ones; returns null if there is none.
        /// </summary>
        private Table getTableRecordList()
        {
            foreach (Table t in textControl.Tables)
            {
                if (t.ID == idTableRecordList)
                {
                    return t;
                }
            }
            return null;
        }
        private void toolList_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// When the user answers No, the preview is requested without the current editor content
        /// being written to the file.
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)//vista preliminar
        {
            if (MessageBox.Show("¿Desea guardar los cambios?", "Plantillas", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                save();
            }
            cM.showPreview(template.Nombre, 0);
        }

        private void agregarTabla_Click(object sender, EventArgs e)
        {
            
        }

        private void textControl_Click(object sender, EventArgs e)
        {
        }

        private void fechaToolStripMenuItem_Click(object sender, EventArgs e)//fecha
        {
            addSystemField(systemFields.cFecha);
        }

        /// <summary>
        /// Builds a system field that has no source prefix, so its name starts with '@'. Unlike
        /// data fields, it cannot be edited.
        /// </summary>
        bool addSystemField(systemFields sf)
        {
            try
            {
                TXTextControl.TextField f = new TXTextControl.TextField();
                f.Deleteable = true;
                f.Editable = false;
                f.ShowActivated = true;
                switch (sf)
                {
                    case systemFields.cFecha:
                        f.Name = "@Fecha";
                        break;
                    case systemFields.cHora:
                        f.Name = "@Hora";
                        break;
                    case systemFields.cFechaHora:
                        f.Name = "@FechaHora";
                        break;
                    default:
                        break;
                }
                f.Text = f.Name;
                textControl.TextFields.Add(f);
                return true;
            }
            catch (Exception err)
            {
                cM.showMsg(err.Message, MessageBoxIcon.Warning);
                return false;
            }
        }

        private void horaToolStripMenuItem_Click(object sender, EventArgs e)//hora
        {
            addSystemField(systemFields.cHora);
        }

        private void fechaHoraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            addSystemField(systemFields.cFechaHora);
        }

        private void toolFormat_Click(object sender, EventArgs e)//formato
        {
            setFormat();
        }

        /// <summary>
        /// When the cursor is outside a text field, this opens the editor's formatting styles
        /// dialog. Inside a field, it opens dlgTextField for that field. Errors are ignored.
        /// </summary>
        private void setFormat()
        {
            try
            {
                TXTextControl.TextField f = textControl.TextFields.GetItem();
                if (f == null)
                {
                    textControl.FormattingStylesDialog();
                }
                else
                {
                    dlgTextField dlg = new dlgTextField();
                    dlg.setField(f);
                    dlg.ShowDialog();
                    dlg.Dispose();
                    dlg = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void insertarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Adds an ordinary table with the row and column counts from the dialog; no ID is passed,
        /// unlike the record-list insert.
        /// </summary>
        private void tablaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            dlgTable dlg = new dlgTable();
            dlg.ShowDialog();
            if (dlg.buttonOK)
            {
                textControl.Tables.Add(dlg.filas(), dlg.columnas());
            }
            dlg.Close();
            dlg.Dispose();
            dlg = null;
        }

        /// <summary>
        /// Like the next three handlers, this acts on the table at the cursor and does nothing when
        /// the cursor is outside a table.
        /// </summary>
        private void columnaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (textControl.Tables.GetItem() != null)
            {
                textControl.Tables.GetItem().Columns.Add(TableAddPosition.Before);
            }
        }

        private void columnaALaDerechaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (textControl.Tables.GetItem() != null)
            {
                textControl.Tables.GetItem().Columns.Add(TableAddPosition.After);
            }
        }

        private void filaArribaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (textControl.Tables.GetItem() != null)
            {
                textControl.Tables.GetItem().Rows.Add(TableAddPosition.Before,1);
            }
        }

        private void filaAbajoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (textControl.Tables.GetItem() != null)
            {
                textControl.Tables.GetItem().Rows.Add(TableAddPosition.After, 1);
            }
        }

        /// <summary>
        /// Removes the table at the cursor; any exception, such as none being there, is ignored.
        /// </summary>
        private void tablaToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.Tables.Remove();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the column or row at the cursor within the current table, and does nothing
        /// outside a table.
        /// </summary>
        private void columnaToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (textControl.Tables.GetItem() != null)
            {
                textControl.Tables.GetItem().Columns.Remove();
            }
        }

        private void filaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (textControl.Tables.GetItem() != null)
            {
                textControl.Tables.GetItem().Rows.Remove();
            }
        }

        private void propiedadesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.TableFormatDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts a record-list table with the next free ID in the range. With idTableRecordList
        /// 100 and max 200, a counter of 100 still gives ID 200, but at 101 the sum is 201 and the
        /// insert is refused, which allows 101 lists.
        /// </summary>
        private void listaDeRegistrosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (idTableRecordList + last_idTableRecordList > max_idTableRecordList)
                {
                    MessageBox.Show("Límite alcanzado (" + max_idTableRecordList.ToString() + "). No es posible agregar otra lista en esta plantilla.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                dlgTable dlg = new dlgTable();
                // The row count is fixed at 2 in the Add call below; only the column count comes
                // from the dialog.
                dlg.onlyCols(2);
                dlg.ShowDialog();
                if (dlg.buttonOK)
                {
                    textControl.Tables.Add(2, dlg.columnas(), idTableRecordList + last_idTableRecordList);
                    // The counter advances only when a table was actually added.
                    last_idTableRecordList++;
                }
                dlg.Close();
                dlg.Dispose();
                dlg = null;

            }
            catch (Exception err)
            {
                cM.showMsg(err.Message, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Embeds the chosen image at the cursor location at 100% scale, pushing text aside;
        /// SaveAsData stores the image data in the document instead of a reference to the file.
        /// </summary>
        private void toolStripButton6_Click(object sender, EventArgs e)//imagen
        {
            openFileDialog.Filter = "Imagenes(*.jpg,*.jpeg,*.bmp,*.png,*.gif,*.tif,*.wmf)|*.jpg;*.jpeg;*.bmp;*.png;*.gif;*.tif;*.wmf";
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                Point position = textControl.InputPosition.Location;
                TXTextControl.Image img = new TXTextControl.Image();
                img.FileName = openFileDialog.FileName;
                img.Sizeable = true;
                img.Moveable = true;
                img.HorizontalScaling = 100;
                img.VerticalScaling = 100;
                img.SaveMode = ImageSaveMode.SaveAsData;
                textControl.Images.Add(img, position, ImageInsertionMode.DisplaceText);
            }
        }

        /// <summary>
        /// The template name is passed as the print document name.
        /// </summary>
        private void imprimirToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.Print(template.Nombre);
            }
            catch (Exception err)
            {
                cM.showMsg(err.Message, MessageBoxIcon.Warning);
            }
        }

        private void cortarToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.Cut();
            }
            catch (Exception)
            {
            }
        }

        private void copiarToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.Copy();
            }
            catch (Exception)
            {
            }
        }

        private void pegarToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.Paste();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// After the properties are edited successfully, the template is reloaded so that Nombre
        /// and the other members used here show the new values.
        /// </summary>
        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            if (cM.editInfoTemplate(template.Nombre)) template.loadBySys_PK(template.sys_PK);
        }

        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            deleteDTemplate();
        }

        private void toolStripEliminarCampo_Click(object sender, EventArgs e)
        {
            deleteParameter();
        }
        /// <summary>
        /// Removes the text field at the cursor after confirmation. It is also reached from the
        /// Delete key handler.
        /// </summary>
        void deleteParameter() {
            try
            {
                TXTextControl.TextField f = textControl.TextFields.GetItem();
                if (f == null)
                {
                    MessageBox.Show("Seleccione un campo.", "Plantillas", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (MessageBox.Show("¿Eliminar el parametro seleccionado?", "Plantillas", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    textControl.TextFields.Remove(f);
                }
            }
            catch (Exception)
            {
            }
        }
        private void tsConfigPage_Click(object sender, EventArgs e)
        {
            try
            {
                textControl.SectionFormatDialog(0);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Asks on every close; answering No closes without saving, because the close is never
        /// cancelled.
        /// </summary>
        private void dlgTemplate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show("¿Desea guardar los cambios?", "Plantillas", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                save();
            }
        }
        /// <summary>
        /// Keeps a field's visible text equal to the name derived from it: if the name contains
        /// '&amp;', the part after the first '&amp;' is used, so "a&amp;b&amp;c" gives "b";
        /// otherwise the whole name. Different text is reset (case is ignored), while empty text is
        /// left alone.
        /// </summary>
        private void textControl_TextFieldChanged(object sender, TextFieldEventArgs e)
        {
            try
            {
                string txt = e.TextField.Name;
                if (txt.Contains("&"))
                {
                    txt = txt.Split(new Char[] { '&' })[1];
                }
                if (e.TextField.Text.ToLower() != txt.ToLower() && e.TextField.Text != "")
                {
                    e.TextField.Text = txt ;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enter or space inside a field moves the cursor one position forward. If it is still
        /// inside a field, the key is dropped; otherwise the character is typed at the new
        /// position, outside the field.
        /// </summary>
        private void textControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r' || e.KeyChar == ' ')
                {
                    if (textControl.TextFields.GetItem() != null)
                    {
                        textControl.InputPosition = new TXTextControl.InputPosition(textControl.InputPosition.TextPosition + 1);
                        if (textControl.TextFields.GetItem() != null) e.KeyChar = (Char)0;
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        private void textControl_TextFieldDoubleClicked(object sender, TextFieldEventArgs e)
        {
            setFormat();
        }

        /// <summary>
        /// Delete inside a text field goes through deleteParameter, with its confirmation prompt.
        /// </summary>
        private void textControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    if (textControl.TextFields.GetItem() != null)
                    {
                        deleteParameter();
                    }
                }
                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gives dlgImage the current source list, and on OK inserts the image it built at the
        /// cursor, pushing text aside.
        /// </summary>
        private void incluirReferenciaAImagenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                
                dlgImage dlg = new dlgImage();
                dlg.setObjects(toolStripCmbDTemplate.Items, cM);
                dlg.ShowDialog();

                if (dlg.buttonOK == true)
                {
                    System.Drawing.Point position = textControl.InputPosition.Location;
                    textControl.Images.Add(dlg.img, position, ImageInsertionMode.DisplaceText);
                }
                dlg = null;
            }
            catch (Exception err)
            {
                cM.showMsg(err.Message, MessageBoxIcon.Warning);
            }
        }
    }
}
