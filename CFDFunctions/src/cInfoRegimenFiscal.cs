/*
 * Pairs a regimen text with a long key, and both constructors that take arguments assign these
 * through the properties. Regimen starts as "" rather than null, so the parameterless constructor
 * gives an empty Regimen with Sys_PK 0.
 */
namespace CFDFunctions
{
    public class cInfoRegimenFiscal
    {
        private long mSys_PK;
        private string mRegimen = "";


        public cInfoRegimenFiscal()
        {
            
        }

        /// <summary>
        /// Sys_PK keeps its default of 0 here.
        /// </summary>
        public cInfoRegimenFiscal(string sRegimen)
        {
            Regimen = sRegimen;
        }

        public cInfoRegimenFiscal(string sRegimen, long lSys_PK)
        {
            Regimen = sRegimen;
            Sys_PK = lSys_PK;
        }


        public long Sys_PK
        {
            get
            {
                return this.mSys_PK;
            }
            set
            {
                this.mSys_PK = value;
            }
        }

        public string Regimen
        {
            get
            {
                return this.mRegimen;
            }
            set
            {
                this.mRegimen = value;
            }
        }
        
    }
}
