/*
 * Holds one local transferred tax: a free-text name, plus a rate and an amount that are rounded to
 * two decimals whenever they are set, so the getters always return rounded values.
 */
using System;

namespace CFDFunctions
{
    public class cTrasladoLocal
    {
        private string mImpLocTrasladado = "";

        public string ImpLocTrasladado
        {
            get { return mImpLocTrasladado; }
            set { mImpLocTrasladado = value; }
        }

        private double mTasadeTraslado;

        public double TasadeTraslado
        {
            get { return mTasadeTraslado; }
            set { mTasadeTraslado = def_decimales(value); }
        }

        private double mImporte;

        public double Importe
        {
            get { return mImporte; }
            set { mImporte = def_decimales(value); }
        }

        /// <summary>
        /// Uses Math.Round's default to-even rule at midpoints: 0.375 becomes 0.38 and 0.125
        /// becomes 0.12.
        /// </summary>
        public double def_decimales(double v)
        {
            return Math.Round(v, 2);
        }
    }
}
