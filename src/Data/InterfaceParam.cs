/*
 * Plain holder for one POS_INTERFACE row: each property wraps a private field with no checks, and
 * PosDBProc fills it from the database column of the same name.
 */
namespace PelveVio.Data
{
    public class InterfaceParam
    {
        /// <summary>
        /// Set only by GetTokenForDB; GetInterfaceParam leaves it at 0.
        /// </summary>
        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string url;

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        private string appkey;

        public string Appkey
        {
            get { return appkey; }
            set { appkey = value; }
        }

        private string appsecret;

        public string Appsecret
        {
            get { return appsecret; }
            set { appsecret = value; }
        }

        /// <summary>
        /// GetInterfaceParam matches VAL1 against the register number or -1.
        /// </summary>
        private string val1;

        public string Val1
        {
            get { return val1; }
            set { val1 = value; }
        }

        private string val2;

        public string Val2
        {
            get { return val2; }
            set { val2 = value; }
        }

        private string val3;

        public string Val3
        {
            get { return val3; }
            set { val3 = value; }
        }

        private string val4;

        public string Val4
        {
            get { return val4; }
            set { val4 = value; }
        }

        /// <summary>
        /// After GetTokenForDB, holds the cached token only if it was saved within the last hour;
        /// otherwise it is null.
        /// </summary>
        private string val5;

        public string Val5
        {
            get { return val5; }
            set { val5 = value; }
        }

        /// <summary>
        /// Save time of the token as yyyy-MM-dd HH:mm:ss, written by SaveTokenForDB.
        /// </summary>
        private string val6;

        public string Val6
        {
            get { return val6; }
            set { val6 = value; }
        }

        /// <summary>
        /// Val7 and Val8 are filled only by GetInterfaceParam.
        /// </summary>
        private string val7;

        public string Val7
        {
            get { return val7; }
            set { val7 = value; }
        }

        private string val8;

        public string Val8
        {
            get { return val8; }
            set { val8 = value; }
        }
    }
}
