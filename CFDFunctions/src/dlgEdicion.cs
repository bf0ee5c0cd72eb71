using System;
using System.Drawing;
using System.Windows.Forms;

namespace CFDFunctions
{
    /// <summary>
    /// Base de los editores de registros del módulo (certificados, rangos de folios, blocks): una
    /// fila por dato con su etiqueta y los botones Aceptar y Cancelar, que ocultan la ventana;
    /// buttonOK es verdadero sólo después de guardar.
    /// </summary>
    public class dlgEdicion : Form
    {
        public cMain cM;
        public bool buttonOK = false;
        private int top = 12;
        private Button btnAceptar = new Button();
        private Button btnCancelar = new Button();

        protected dlgEdicion(string title)
        {
            this.Text = title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>Agrega una fila con su etiqueta; el control ocupa el ancho que se le dé.</summary>
        protected T row<T>(string label, T control, int width, int height) where T : Control
        {
            Label l = new Label();
            l.AutoSize = true;
            l.Location = new Point(12, top + 3);
            l.Text = label;
            control.Location = new Point(140, top);
            control.Size = new Size(width, height);
            control.TabIndex = this.Controls.Count;
            this.Controls.Add(l);
            this.Controls.Add(control);
            top += height + 8;
            return control;
        }

        /// <summary>Un botón "..." a la derecha de la última fila.</summary>
        protected void browse(TextBox box, EventHandler click)
        {
            Button b = new Button();
            b.Text = "...";
            b.Location = new Point(box.Right + 4, box.Top - 1);
            b.Size = new Size(28, 22);
            b.Click += click;
            this.Controls.Add(b);
        }

        /// <summary>Coloca los botones debajo de las filas y ajusta el tamaño de la ventana.</summary>
        protected void buttons()
        {
            btnAceptar.Text = "&Aceptar";
            btnAceptar.Location = new Point(270, top + 6);
            btnAceptar.Size = new Size(75, 23);
            btnAceptar.Click += (s, e) => { if (save()) { buttonOK = true; this.Hide(); } };
            btnCancelar.Text = "&Cancelar";
            btnCancelar.DialogResult = DialogResult.Cancel;
            btnCancelar.Location = new Point(351, top + 6);
            btnCancelar.Size = new Size(75, 23);
            btnCancelar.Click += (s, e) => { buttonOK = false; this.Hide(); };
            this.Controls.Add(btnAceptar);
            this.Controls.Add(btnCancelar);
            this.CancelButton = btnCancelar;
            this.ClientSize = new Size(440, top + 42);
        }

        /// <summary>Valida y guarda; si falla, la ventana sigue abierta.</summary>
        protected virtual bool save()
        {
            return true;
        }

        protected bool entero(TextBox box, string msg)
        {
            long n;
            if (long.TryParse(box.Text.Trim(), out n) && n >= 0) return true;
            cM.showMsg(msg, MessageBoxIcon.Asterisk);
            box.Focus();
            return false;
        }
    }
}
