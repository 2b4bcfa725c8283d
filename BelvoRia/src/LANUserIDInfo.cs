/*
 * Holds a user name, password and DSRSN string; the parameterless constructor leaves all three
 * null.
 */
namespace BelvoRia
{
    public class LANUserIDInfo
    {
        public string strUserName;
        public string strUserPWD;
        public string DSRSN;
        public LANUserIDInfo()
        {
        }
        public LANUserIDInfo(string strName, string strPwd,string sn)
        {
            this.strUserName = strName;
            this.strUserPWD = strPwd;
            this.DSRSN = sn;
        }


    }
}
