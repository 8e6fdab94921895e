// Stand-in for the ExpertTexting SMS web service proxy (its generated code is missing and the
// service can't be reached here). SendSMS answers with a response node whose Status is SUCCESS
// when the message was put in the SMS outbox, else the reason it was refused.
using System.Linq;
using System.Xml;
using SelleNex.JobProcessors.Stubs;

namespace SelleNex.JobProcessors.com.experttexting.www
{
    public class ExptTextingAPI
    {
        public XmlNode SendSMS(string userID, string pwd, string apiKey, string from, string to, string msgText)
        {
            string status;
            if (string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(pwd) || string.IsNullOrEmpty(apiKey))
            {
                status = "Invalid credentials";
            }
            else if (string.IsNullOrEmpty(to) || !to.All(char.IsDigit))
            {
                status = "Invalid number";
            }
            else if (string.IsNullOrEmpty(msgText))
            {
                status = "Empty message";
            }
            else
            {
                SmsOutbox.Write("expert", from, to, msgText);
                status = "SUCCESS";
            }
            var document = new XmlDocument();
            document.LoadXml("<SMSResponse><Status /></SMSResponse>");
            document.DocumentElement["Status"].InnerText = status;
            return document.DocumentElement;
        }
    }
}
