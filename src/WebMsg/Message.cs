/*
 * Describes one web request: a relative endpoint path, the form fields and the callback that
 * receives the raw reply text along with this Message.
 */
using System.Collections.Generic;

namespace WebMsg
{
    public class Message
    {
        public delegate void DeleProcessResponse(string response, Message msg);

        /// <summary>
        /// Relative path, appended to the base address by WebNetworkManager.
        /// </summary>
        public string reqURL { get; set; }
        public DeleProcessResponse deleProcessResponse { get; set; }
        public RESPONSE_RESULT_TYPE responseResultType { get; set; }
        public Dictionary<string, string> parameters { get; set; }

        public Message(string _reqURL, DeleProcessResponse _deleProcessRespons, Dictionary<string, string> _parameters)
        {
            reqURL = _reqURL;
            deleProcessResponse = _deleProcessRespons;
            parameters = _parameters;
        }
    }
}
