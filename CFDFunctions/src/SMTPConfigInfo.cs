/*
 * Holds SMTP connection settings and fills them from one '|'-delimited string. loadFromString
 * splits that string and assigns each part by fixed position through the properties, which only
 * wrap the private fields. Callers should check its bool result, because a failed parse can leave
 * the properties that were set before the failure in place.
 */
using System;
using System.Windows.Forms;

namespace CFDFunctions
{
    public class SMTPConfigInfo
    {
        string mServer;
        string mFrom;
        string mUser;
        string mPwd;
        int mPort;
        int mTimeOver;
        bool mSsl;
		string mExtMsgBody;

        /// <summary>
        /// Expects at least seven parts in the order server, sender, user, password, port, timeout
        /// and SSL flag, plus an optional eighth for extra body text. It returns false when there
        /// are fewer than seven parts or when port or timeout is not an integer. For example,
        /// "host|from|user|pwd|587|30|1" gives Port 587, TimeOver 30 and Ssl true.
        /// </summary>
        public bool loadFromString(string config)
        {
            try
            {
                string[] parts = config.Split('|');
                this.Server = parts[0];
                this.From = parts[1];
                this.User = parts[2];
                this.Pwd = parts[3];
                this.Port = Convert.ToInt32(parts[4]);
                this.TimeOver = Convert.ToInt32(parts[5]);
                // Only the exact text "1" turns SSL on, so "true" or "01" gives false.
                this.Ssl = parts[6]=="1";
				// A missing eighth part is tolerated here and leaves ExtMsgBody at its previous
				// value. Parts after the eighth are ignored.
				try{
                this.ExtMsgBody = parts[7];
				}
				catch (Exception)
				{
				}
                return true;
            }
            catch(Exception)
            {
                return false;
            }
            
        }
        
        public String Server
        {
            get
            {
                return this.mServer;
            }
            set
            {
                this.mServer = value;
            }
        }

        public String From
        {
            get
            {
                return this.mFrom;
            }
            set
            {
                this.mFrom = value;
            }
        }

        public String User
        {
            get
            {
                return this.mUser;
            }
            set
            {
                this.mUser = value;
            }
        }

        public String Pwd
        {
            get
            {
                return this.mPwd;
            }
            set
            {
                this.mPwd = value;
            }
        }

        public int Port
        {
            get
            {
                return this.mPort;
            }
            set
            {
                this.mPort = value;
            }
        }

        public int TimeOver
        {
            get
            {
                return this.mTimeOver;
            }
            set
            {
                this.mTimeOver = value;
            }
        }

        public bool Ssl
        {
            get
            {
                return this.mSsl;
            }
            set
            {
                this.mSsl = value;
            }
        }

		public string ExtMsgBody
        {
            get
            {
                return this.mExtMsgBody;
            }
            set
            {
                this.mExtMsgBody = value;
            }
        }
    }
}
