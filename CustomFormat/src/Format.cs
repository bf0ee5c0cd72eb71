/*
 * Builds a fixed-width text listing of the detail rows for one template. setCurrentTemplate stores
 * the template key, and setFormat later reads that template's detail query from DPlantilla. It
 * runs that query with the given value bound to every @pprimarykey placeholder and renders each
 * row as padded columns. setCurrentTemplate must be called first, because the lookup uses
 * currentTemplate, which stays 0 until it is set.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace CustomFormat
{
    public class Format
    {
        private long currentTemplate;

        public void setCurrentTemplate(long pk)
        {
            currentTemplate = pk;
        }

        /// <summary>
        /// Returns the listing, or the untouched value when the template has no detail query. With
        /// throwError false, any exception yields null instead of propagating.
        /// </summary>
        public object setFormat(OleDbConnection connection, String format, object value, Boolean throwError)
        {
            try
            {
                return setDetailFormat(connection, format, value);
            }
            catch (Exception)
            {
                if (throwError)
                    throw;
                return null;
            }
        }
        private object setDetailFormat(OleDbConnection connection, String format, object value)
        {
            OleDbCommand cmd = null;
            OleDbDataAdapter oda = null;
            DataTable dt = null;
            try
            {
                cmd = connection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = "SELECT SqlInfo FROM DPlantilla WHERE Nombre='Detalle' AND IPlantilla=" + this.currentTemplate + "";
                object obj = cmd.ExecuteScalar();
                if (obj == null || Convert.IsDBNull(obj))
                {
                    return value;
                }
                // Lowercasing the whole query lets the placeholder match in any case, and
                // unquoting '@pprimarykey' keeps the later ? marker from sitting inside a string
                // literal.
                String sql = obj.ToString().ToLower().Replace("'@pprimarykey'", "@pprimarykey");
                // Splitting on the placeholder and joining with ? turns n occurrences into n
                // positional OleDb markers. For example, two placeholders give 3 parts, so the
                // loop adds 2 parameters, both bound to value.
                String[] parts = sql.Split(new String[] { "@pprimarykey" }, StringSplitOptions.None);
                cmd.CommandText = String.Join("?", parts);
                for (int i = 1; i < parts.Length; i++)
                    cmd.Parameters.AddWithValue("?", value);
                oda = new OleDbDataAdapter(cmd);
                dt = new DataTable();
                oda.Fill(dt);
                // With no rows the result is an empty string, not the original value.
                String str = "";
                foreach (DataRow row in dt.Rows)
                {
                    // Each item is a separator line of 145 dashes, a line of columns (8 + 100 + 14
                    // + 1 + 14 + 1 + 14 = 152 characters), a separator and the description after a
                    // blank line.
                    str = str + "\r\n" + addString("", 145, "-");
                    str = str + "\r\n"
                        + addString(row["Cantidad"].ToString(), 8, " ")
                        + addString("", 100, " ")
                        + addString(row["Unidad"].ToString(), 14, " ",true)
                        + " "
                        + addString(Convert.ToDouble(row["Precio"]).ToString("$ #,0.00"), 14, " ")
                        + " "
                        + addString(Convert.ToDouble(row["Importe"]).ToString("$ #,0.00"), 14, " ");
                    str = str + "\r\n" + addString("", 145, "-");
                    str = str + "\r\n\r\n" + (row["Descripcion"]);
                }
                return str;
            }
            finally
            {
                if (dt != null) dt.Dispose();
                if (oda != null) oda.Dispose();
                if (cmd != null) cmd.Dispose();
            }
        }

        private String addString(String v, int n, String nstr)
        {
            return addString(v, n, nstr, false);
        }
        /// <summary>
        /// Pads v to n characters with nstr, on the left by default or on the right when after is
        /// true. For example, "5" with n 8 gets seven spaces before it. Values already n or longer
        /// come back uncut, so a wide value shifts the columns after it.
        /// </summary>
        private String addString(String v, int n, String nstr,bool after)
        {
            if (v.Length < n)
            {
                for (int i = v.Length; i < n; i++)
                {
                    if (after)
                        v = v + nstr;
                    else
                        v = nstr + v;
                }
                return v;
            }
            else
            {
                return v;
            }
        }
    }
}
