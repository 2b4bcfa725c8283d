/*
 * Carries the settings of one device: serial number, space, upper and lower limits for T, H and A,
 * communication mode, IP address and port as strings, LAN user name and three int alarm fields.
 * Three constructors each fill a different subset and leave every other field at its default, null
 * for strings and 0 for numbers.
 */
namespace BelvoRia
{
	public class DSRIDInfo
	{
        public string SN;
        public string Space;
        public decimal TUplimit;
        public decimal TLowlimit;
        public decimal HUplimit;
        public decimal HLowlimit;
        public decimal AUplimit;
        public decimal ALowlimit;
        public CommMode eCommMode;
       
        public string strIP;
        public string strPort;
        public string strLANUserName;

        public int m_bUseSmsAlarm;
        public int m_bUseSoundAlarm;
        public int m_bUseMailAlarm;

        public DSRIDInfo()
        {
        }
        /// <summary>
        /// Leaves the A limits, the LAN user name and all three alarm fields at 0 or null.
        /// </summary>
        public DSRIDInfo(string sn, string space, decimal tup,decimal tdown,decimal hup,decimal hdown, string IP, string Port, CommMode eMode)
        {
            this.SN = sn;
            this.Space = space;
            this.TLowlimit = tdown;
            this.TUplimit = tup;
            this.HLowlimit = hdown;
            this.HUplimit = hup;
            this.strIP = IP;
            this.strPort = Port;
            this.eCommMode = eMode;
        }
        /// <summary>
        /// Sets all six limits but leaves the three alarm fields at 0.
        /// </summary>
        public DSRIDInfo(string sn, string space, decimal tup, decimal tdown, decimal hup, decimal hdown, decimal aup, decimal adown, string IP, string Port, CommMode eMode, string strLANUserName)
        {
            this.SN = sn;
            this.Space = space;
            this.TLowlimit = tdown;
            this.TUplimit = tup;
            this.HLowlimit = hdown;
            this.HUplimit = hup;
            this.AUplimit = aup;
            this.ALowlimit = adown;
            this.strIP = IP;
            this.strPort = Port;
            this.eCommMode = eMode;
            this.strLANUserName = strLANUserName;
        }

        /// <summary>
        /// Sets no limits, so all six stay 0; the alarm fields are ints rather than bools and are
        /// stored exactly as given.
        /// </summary>
        public DSRIDInfo(string sn, string space, string IP, string Port, CommMode eMode, string strLANUserName, int bUseSmsAlarm, int bUseSoundAlarm, int bUseMailAlarm)
        {
            this.SN = sn;
            this.Space = space;
            this.strIP = IP;
            this.strPort = Port;
            this.eCommMode = eMode;
            this.strLANUserName = strLANUserName;
            this.m_bUseSmsAlarm = bUseSmsAlarm;
            this.m_bUseSoundAlarm = bUseSoundAlarm;
            this.m_bUseMailAlarm = bUseMailAlarm;
        }
	}
}
