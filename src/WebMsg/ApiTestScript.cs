/*
 * Unity component with callbacks for web-message replies, each taking the raw response text and
 * its Message. Most callbacks only write a log line. OnResponseLogin parses the JSON and logs
 * data.session_state when it is RUNNING or WAITING.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WebMsg
{
    public class ApiTestScript : MonoBehaviour
    {

        // Start is called before the first frame update
        void Start()
        {

        }

        public void OnresponseGetUserInfo(string response, Message msg)
        {
            Debug.Log("OnresponseModifyUserInfo Done");
        }
        public void OnresponseModifyUserInfo(string response, Message msg)
        {
            Debug.Log("OnresponseModifyUserInfo Done");
        }

        public void OnResponseRefresh(string response, Message msg)
        {
            Debug.Log("OnResponseRefresh Done");
        }

        public void OnResponseRetry(string response, Message msg)
        {
            Debug.Log("OnResponseRetry Done");
        }

        public void OnResponseWaitToRunning(string response, Message msg)
        {
            Debug.Log("WaitToRunning Done");
        }

        public void OnResponseLogin(string response, Message msg)
        {
            // JObject.Parse throws on text that is not a JSON object. If "data" is missing,
            // indexing the null result throws before any logging.
            JObject jres = JObject.Parse(response);
            string ss = jres["data"]["session_state"].ToString();
            // Any other session_state produces no log output at all.
            if(ss.Equals("RUNNING"))
            {
                Debug.Log("Login Status = " + ss);
            }
            else if(ss.Equals("WAITING"))
            {
                Debug.Log("Login Status = " + ss);
            }
        }
        public void OnResponseSignup(string response, Message msg)
        {
            // Invalid JSON makes this throw, though the parsed object itself is never used.
            JObject jres = JObject.Parse(response);
            
        }
    }
}
