using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TXTextControl;
using EDOInvoice;

namespace dsgnTemplateTXTC
{
    /// <summary>
    /// Plantillas para impresión: la ruta de sus archivos, la vista preliminar de un comprobante
    /// y el llenado de una plantilla con los datos de sus orígenes de registros.
    /// </summary>
    public class cMain
    {
        public OleDbConnection connection;
        /// <summary>Macro de Plantilla.Archivo que se reemplaza por valueTemplatePath.</summary>
        public string macroTemplatePath = "$TemplatePath$";
        /// <summary>Carpeta Templates de la empresa.</summary>
        public string valueTemplatePath = "";
        /// <summary>Macro de DPlantilla.SqlInfo que se reemplaza por la clave del comprobante.</summary>
        public string primaryKeyMacro = "@pPrimaryKey";

        public void showMsg(string text, MessageBoxIcon icon)
        {
            MessageBox.Show(text, "Plantillas", MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Muestra en una ventana la plantilla llenada con los datos del comprobante primaryKey.
        /// </summary>
        public void showPreview(string templateName, long primaryKey)
        {
            Form frm = new Form();
            TextControl tc = new TextControl();
            tc.Dock = DockStyle.Fill;
            tc.Font = new Font("Courier New", 9F);
            tc.EditMode = EditMode.ReadAndSelect;
            frm.Controls.Add(tc);
            frm.Text = "Vista preliminar - " + templateName;
            frm.Size = new Size(900, 700);
            frm.StartPosition = FormStartPosition.CenterScreen;
            if (fillTemplate(tc, templateName, primaryKey))
            {
                frm.ShowDialog();
            }
            frm.Dispose();
        }

        /// <summary>
        /// Carga en tc la plantilla templateName llenada con los datos del comprobante
        /// primaryKey: cada campo "Origen@Columna" toma la columna del primer registro del
        /// origen, cada renglón de una lista de registros (tabla 100 a 200) con campos
        /// "Origen>Columna" se repite por cada registro, "@Fecha", "@Hora" y "@FechaHora" toman
        /// la fecha y hora actuales y una imagen con referencia toma los datos de su columna.
        /// </summary>
        public bool fillTemplate(TextControl tc, string templateName, long primaryKey)
        {
            try
            {
                Plantilla p = new Plantilla();
                p.connection = connection;
                if (!p.load("Nombre=?", templateName))
                {
                    showMsg("No se encontró la plantilla " + templateName + ". " + p.lastError, MessageBoxIcon.Exclamation);
                    return false;
                }
                string file = p.Archivo.Replace(macroTemplatePath, valueTemplatePath);
                if (!File.Exists(file))
                {
                    showMsg("No se encontró el archivo de la plantilla " + file, MessageBoxIcon.Exclamation);
                    return false;
                }
                Dictionary<string, DataTable> sources = loadSources(p.sys_PK, primaryKey);
                string text = File.ReadAllText(file).Replace("\r\n", "\n");
                text = Regex.Replace(text, @"\[tabla (\d+)\]\n((?:\|.*\n)*)\[/tabla\]", m =>
                {
                    int id = int.Parse(m.Groups[1].Value);
                    if (id < 100 || id > 200) return m.Value;
                    string rows = "";
                    foreach (string line in m.Groups[2].Value.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        Match f = Regex.Match(line, @"«([^«»|>]*)>");
                        if (!f.Success) { rows += line + "\n"; continue; }
                        DataTable dt;
                        if (!sources.TryGetValue(f.Groups[1].Value, out dt)) continue;
                        foreach (DataRow row in dt.Rows) rows += fillFields(line, row) + "\n";
                    }
                    return "[tabla " + id + "]\n" + rows + "[/tabla]";
                });
                text = Regex.Replace(text, @"«([^«»|>]*)(\|[^«»]*)?»", m => "«" + m.Groups[1].Value + "|" + value(m.Groups[1].Value, sources) + "»");
                text = Regex.Replace(text, @"\[imagen name=([^\]\s@]*)@([^\]\s]*)[^\]]*\]", m =>
                {
                    DataTable dt;
                    string img = "[imagen name=" + m.Groups[1].Value + "@" + m.Groups[2].Value;
                    if (sources.TryGetValue(m.Groups[1].Value, out dt) && dt.Rows.Count > 0 && dt.Columns.Contains(m.Groups[2].Value) && dt.Rows[0][m.Groups[2].Value] is byte[])
                        img += " data=" + Convert.ToBase64String((byte[])dt.Rows[0][m.Groups[2].Value]);
                    return img + "]";
                });
                tc.Load(text, StringStreamType.RichTextFormat);
                return true;
            }
            catch (Exception e)
            {
                showMsg("Error al llenar la plantilla. " + e.Message, MessageBoxIcon.Exclamation);
                return false;
            }
        }

        /// <summary>Runs each record source of the template for the document key.</summary>
        private Dictionary<string, DataTable> loadSources(long pkTemplate, long primaryKey)
        {
            Dictionary<string, DataTable> sources = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
            OleDbCommand cmd = connection.CreateCommand();
            cmd.CommandText = "SELECT Nombre, SqlInfo FROM DPlantilla WHERE IPlantilla=?";
            cmd.Parameters.AddWithValue("?", pkTemplate);
            DataTable list = new DataTable();
            new OleDbDataAdapter(cmd).Fill(list);
            foreach (DataRow d in list.Rows)
            {
                string[] parts = Regex.Split(d["SqlInfo"].ToString(), Regex.Escape(primaryKeyMacro), RegexOptions.IgnoreCase);
                OleDbCommand q = connection.CreateCommand();
                q.CommandText = string.Join("?", parts);
                for (int i = 1; i < parts.Length; i++) q.Parameters.AddWithValue("?", primaryKey);
                DataTable dt = new DataTable();
                new OleDbDataAdapter(q).Fill(dt);
                sources[d["Nombre"].ToString()] = dt;
            }
            return sources;
        }

        private static string fillFields(string line, DataRow row)
        {
            return Regex.Replace(line, @"«([^«»|>]*)>([^«»|&]*)([^«»|]*)(\|[^«»]*)?»", m =>
                "«" + m.Groups[1].Value + ">" + m.Groups[2].Value + m.Groups[3].Value + "|" + (row.Table.Columns.Contains(m.Groups[2].Value) ? text(row[m.Groups[2].Value]) : "") + "»");
        }

        /// <summary>The value of a field: the part of its name before "&amp;" names the data.</summary>
        private static string value(string name, Dictionary<string, DataTable> sources)
        {
            string data = name.Split('&')[0];
            if (data == "@Fecha") return DateTime.Now.ToShortDateString();
            if (data == "@Hora") return DateTime.Now.ToShortTimeString();
            if (data == "@FechaHora") return DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            int at = data.IndexOf('@');
            DataTable dt;
            if (at < 0 || !sources.TryGetValue(data.Substring(0, at), out dt)) return "";
            string column = data.Substring(at + 1);
            if (dt.Rows.Count == 0 || !dt.Columns.Contains(column)) return "";
            return text(dt.Rows[0][column]);
        }

        private static string text(object v)
        {
            if (v is DateTime) return ((DateTime)v).ToShortDateString();
            if (v is double || v is decimal) return Convert.ToDouble(v).ToString("#,0.00");
            if (v is byte[] || v is DBNull) return "";
            return v.ToString();
        }

        /// <summary>
        /// Edita el nombre y el archivo de la plantilla templateName.
        /// </summary>
        public bool editInfoTemplate(string templateName)
        {
            Plantilla p = new Plantilla();
            p.connection = connection;
            if (!p.load("Nombre=?", templateName))
            {
                showMsg("No se encontró la plantilla " + templateName + ". " + p.lastError, MessageBoxIcon.Exclamation);
                return false;
            }
            dlgInfoTemplate dlg = new dlgInfoTemplate();
            dlg.cM = this;
            dlg.template = p;
            dlg.ShowDialog();
            bool ret = dlg.buttonOK;
            dlg.Dispose();
            return ret;
        }
    }
}
