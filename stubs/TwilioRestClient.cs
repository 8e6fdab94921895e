// Stand-in for Twilio's old REST helper (TwilioRestClient.SendMessage), which the served Twilio
// package no longer has; the service can't be reached here. It refuses a message as the service
// does when the account, a number or the body is missing, else puts it in the SMS outbox.
using SelleNex.JobProcessors.Stubs;

namespace Twilio
{
    public class TwilioRestClient
    {
        private readonly string _accountSid;
        private readonly string _authToken;

        public TwilioRestClient(string accountSid, string authToken)
        {
            _accountSid = accountSid;
            _authToken = authToken;
        }

        public Message SendMessage(string from, string to, string body)
        {
            if (string.IsNullOrEmpty(_accountSid) || string.IsNullOrEmpty(_authToken))
            {
                return Message.Failed(20003, "Authenticate");
            }
            if (string.IsNullOrEmpty(from))
            {
                return Message.Failed(21603, "A 'From' phone number is required.");
            }
            if (string.IsNullOrEmpty(to))
            {
                return Message.Failed(21604, "A 'To' phone number is required.");
            }
            if (string.IsNullOrEmpty(body))
            {
                return Message.Failed(21602, "Message body is required.");
            }
            return new Message { Sid = "SM" + SmsOutbox.Write("twilio", from, to, body), Status = "queued" };
        }
    }

    public class Message
    {
        public string Sid { get; set; }
        public string Status { get; set; }
        public RestException RestException { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        internal static Message Failed(int code, string message)
        {
            return new Message { RestException = new RestException { Code = code.ToString(), Message = message }, ErrorCode = code, ErrorMessage = message };
        }
    }

    public class RestException
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
