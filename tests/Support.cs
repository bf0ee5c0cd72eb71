using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

/// <summary>Paths of the built program, copies of the sample database, and private members.</summary>
static class Support
{
    public static readonly string Root = findRoot();
    /// <summary>The folder the programs are built into, with the resource tree beside them.</summary>
    public static readonly string Bin = Path.Combine(Root, "bin");
    /// <summary>The resource tree: the one folder beside the programs that holds appcfg.sys.</summary>
    public static readonly string Resources = Path.GetDirectoryName(Directory.GetFiles(Bin, "appcfg.sys", SearchOption.AllDirectories)[0]);
    public static readonly string SampleDatabase = Directory.GetFiles(Resources, "database.dge", SearchOption.AllDirectories)[0];

    private static string findRoot()
    {
        string d = Path.GetDirectoryName(new Uri(typeof(Support).Assembly.CodeBase).LocalPath);
        while (!File.Exists(Path.Combine(d, "CFD.sln"))) d = Path.GetDirectoryName(d);
        return d;
    }

    public static string TempFolder()
    {
        string d = Path.Combine(Path.GetTempPath(), "cfdtest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    /// <summary>An open connection to a fresh copy of the sample database.</summary>
    public static OleDbConnection SampleCopy()
    {
        string file = Path.Combine(TempFolder(), "database.dge");
        File.Copy(SampleDatabase, file);
        return Open(file);
    }

    public static OleDbConnection Open(string file)
    {
        OleDbConnection c = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file);
        c.Open();
        return c;
    }

    public static object Scalar(OleDbConnection c, string sql, params object[] values)
    {
        OleDbCommand cmd = c.CreateCommand();
        cmd.CommandText = sql;
        foreach (object v in values) cmd.Parameters.AddWithValue("?", v);
        return cmd.ExecuteScalar();
    }

    /// <summary>
    /// A document of the given kind (1 factura, 2 nota de crédito, 3 recibo) in that kind's sample
    /// block, for a new customer at the sample address: one line of 1.5 × 1000 with 16% IVA,
    /// and a 3% local withholding of 45.
    /// </summary>
    public static long InsertDocument(OleDbConnection c, int documento)
    {
        string code = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
        long cliente = Insert(c, "Cliente", "Codigo", code, "NombreFiscal", "Cliente " + code, "RFC", "XAXX010101000", "Domicilio1", 1L);
        long producto = Insert(c, "Producto", "Codigo", code, "Descripcion", "Servicio de consultoría", "Unidad", "Servicio", "Precio", 1000.0, "Impuesto1", 16.0);
        long doc = Insert(c, "Comprobante", "Documento", documento, "Block", (long)documento, "Folio", 7L, "FechaHora", new DateTime(2026, 3, 15, 10, 30, 0),
            "Cliente", cliente, "Status", 1, "Subtotal", 1500.0, "Impuesto1", 240.0, "IDivisa", 1L, "TipoCambio", 1.0, "uregis", DateTime.Now);
        Insert(c, "DComprobante", "FKComprobante", doc, "IProducto", producto, "Cantidad", 1.5, "Unidad", "Servicio", "Precio", 1000.0, "Impuesto1", 240.0);
        Insert(c, "OtrosImpuestosLocales", "FK_Comprobante", doc, "Nombre", "ISN", "Tasa", 3.0, "Importe", -45.0);
        return doc;
    }

    /// <summary>Stores a record through the data library: names and values in turn.</summary>
    public static long Insert(OleDbConnection c, string table, params object[] namesAndValues)
    {
        EDAS.eMSAccess.eTable t = new EDAS.eMSAccess.eTable(table);
        t.connection = c;
        t.addNew();
        for (int i = 0; i < namesAndValues.Length; i += 2) t.field((string)namesAndValues[i]).value = namesAndValues[i + 1];
        if (!t.update()) throw new Exception(t.lastError);
        return t.sys_PK;
    }

    /// <summary>A minimal SMTP server for one message: returns the commands and data it got.</summary>
    public static string SmtpReceive(System.Net.Sockets.TcpListener server)
    {
        using (System.Net.Sockets.TcpClient client = server.AcceptTcpClient())
        using (StreamReader r = new StreamReader(client.GetStream()))
        using (StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
        {
            System.Text.StringBuilder got = new System.Text.StringBuilder();
            w.WriteLine("220 localhost");
            bool data = false;
            string line;
            while ((line = r.ReadLine()) != null)
            {
                got.AppendLine(line);
                if (data) { if (line == ".") { data = false; w.WriteLine("250 OK"); } continue; }
                string cmd = line.ToUpperInvariant();
                if (cmd.StartsWith("EHLO")) w.WriteLine("250 localhost");
                else if (cmd.StartsWith("DATA")) { data = true; w.WriteLine("354 go"); }
                else if (cmd.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
                else w.WriteLine("250 OK");
            }
            return got.ToString();
        }
    }

    public static object Get(object o, string name) { return field(o, name).GetValue(o); }

    public static void Set(object o, string name, object value) { field(o, name).SetValue(o, value); }

    private static FieldInfo field(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    public static object Call(object o, string name, params object[] args)
    {
        MethodInfo m = null;
        for (Type t = o.GetType(); m == null; t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
        try { return m.Invoke(o, args); }
        catch (TargetInvocationException e) { throw e.InnerException; }
    }
}

/// <summary>
/// Answers the modal windows (message boxes, dialogs) that open while it lives: each one is
/// recorded by its caption and text, then handed to act; when act does not take it (returns
/// false), it is closed with the given answer.
/// </summary>
sealed class ModalAnswer : IDisposable
{
    public readonly List<string> Seen = new List<string>();
    private readonly Timer timer = new Timer();
    private readonly HashSet<Form> before = new HashSet<Form>();

    public ModalAnswer(DialogResult answer, Func<Form, bool> act = null)
    {
        foreach (Form f in Application.OpenForms) before.Add(f);
        timer.Interval = 100;
        timer.Tick += (s, e) =>
        {
            foreach (Form f in new List<Form>(Application.OpenForms.Cast()))
            {
                if (before.Contains(f) || !f.Visible) continue;
                before.Add(f);
                Seen.Add(f.Text + ": " + texts(f));
                // Answered after the tick, so that a window it opens in turn is answered too.
                Form form = f;
                form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (act != null && act(form)) return;
                    }
                    catch (Exception ex) { Seen.Add("error: " + ex.Message); }
                    form.DialogResult = answer;
                    form.Close();
                }));
            }
        };
        timer.Start();
    }

    private static string texts(Control c)
    {
        // Mono draws a message box's text itself.
        FieldInfo box = c.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        string s = box != null ? (string)box.GetValue(c) : "";
        foreach (Control k in c.Controls) s += (k is Label ? k.Text + " " : "") + texts(k);
        return s;
    }

    public void Dispose() { timer.Stop(); timer.Dispose(); }
}

static class FormCollectionExtensions
{
    public static IEnumerable<Form> Cast(this FormCollection forms)
    {
        foreach (Form f in forms) yield return f;
    }
}
