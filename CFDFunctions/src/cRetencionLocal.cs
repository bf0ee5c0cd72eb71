/*
 * Holds one local withheld tax: a free-text name, plus a rate and an amount that are rounded to
 * two decimals whenever they are set.
 */
using System;

namespace CFDFunctions
{
    public class cRetencionLocal
    {
        private string mImpLocRetenido = "";

        public string ImpLocRetenido
        {
            get { return mImpLocRetenido; }
            set { mImpLocRetenido = value; }
        }

        private double mTasadeRetencion;

        public double TasadeRetencion
        {
            get { return mTasadeRetencion; }
            set { mTasadeRetencion = def_decimales(value); }
        }

        private double mImporte;

        public double Importe
        {
            get { return mImporte; }
            set { mImporte = def_decimales(value); }
        }

        /// <summary>
        /// Math.Round(v, 2) rounds midpoints to even, so 0.125 is stored as 0.12, not 0.13.
        /// </summary>
        public double def_decimales(double v)
        {
            return Math.Round(v, 2);
        }

    }
}
