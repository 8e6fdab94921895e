using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A text message gateway of a service bureau (SBGroupID, "0" for the default), tried in
    /// stored order: Provider twilio (AuthField1 sending number, AuthField2 account, AuthField3
    /// token), expert (AuthField1 user, Passcode, AuthField2 key) or email (AuthField1 sender).
    /// </summary>
    public class SSMSGateway : RPEntityBase
    {
        public string SBGroupID { get; set; }
        public string Provider { get; set; }
        public string Enabled { get; set; }
        public string AuthField1 { get; set; }
        public string AuthField2 { get; set; }
        public string AuthField3 { get; set; }
        public string Passcode { get; set; }

        public static List<SSMSGateway> GetList()
        {
            return GetList<SSMSGateway>(null, new Hashtable());
        }
    }
}
