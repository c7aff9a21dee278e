/*
 * Sends the launcher's form-encoded POST requests and routes each reply. Initialize picks the base
 * address, starting from the beta entry and switching to a local address when networkInfo.txt in
 * the data folder says so. PostRequest checks connectivity, copies a Message's parameters into a
 * WWWForm and starts the Post coroutine, which appends the Message's relative path to that base
 * address. ReceiveResponse then records connectivity on NetworkManager, reads the numeric result
 * from the JSON reply and either runs the Message callback or shows an error notice. Initialize
 * has to run before any request, since rootURL is null until then.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using Single;
using WebMsg;

namespace WebMsg
{
    public class WebNetworkManager : MonoSingleton<WebNetworkManager>
    {

        /// <summary>
        /// Selects which base address Initialize assigns to rootURL.
        /// </summary>
        public enum SeverRoot
        {
            DevServer,
            ServiceServer,            
            CustomServer,
            BetaServer,
            LocalServer
        }
        
        public delegate void ProcessResponse(RESPONSE_RESULT_TYPE result);

        public SeverRoot serverRoot;
        string rootURL;
        public string CustomURL;
        /// <summary>
        /// Set from the file's Connect flag; true switches serverRoot to LocalServer.
        /// </summary>
        public bool m_loaclServer;
        
        #region Augment
        public override void Initialize()
        {
            base.Initialize();
            serverRoot = SeverRoot.BetaServer;

            // The file holds two lines: "Connect>" followed by a bool and "ip>" followed by a base
            // address. When it is missing, a default file with local mode off is written, so the
            // read below finds a file.
            string localAddressfilePath = Application.dataPath + "/networkInfo.txt";
            if (false == File.Exists(localAddressfilePath))
            {
                StreamWriter writer = File.CreateText(Application.dataPath + "/networkInfo.txt");
                writer.Write("Connect>false\n");
                writer.Write("ip>http://127.0.0.1:8888/");
                writer.Close();
            }

            m_loaclServer = false;
            string localAddress = string.Empty;
            // Only the text after the first '>' on each line is used, so an address containing '>'
            // is cut there. A file with a single line, or a line without '>', makes the index
            // lookups throw; an unparsable flag leaves m_loaclServer false.
            using (StreamReader sr = new StreamReader(localAddressfilePath))
            {
                string line = sr.ReadToEnd();
                string[] txts = line.Split('\n');
                string[] localflag = txts[0].Split('>');
                string[] localAddr = txts[1].Split('>');
                bool.TryParse(localflag[1], out m_loaclServer);
                localAddress = localAddr[1];

                if(m_loaclServer == true)
				{
                    serverRoot = SeverRoot.LocalServer;
				}                 
            }

            // The chosen base address must end with '/', because request paths such as
            // auth/launcher/userlogin are appended with no separator.
            switch (serverRoot)
            {
                case SeverRoot.DevServer:
                    rootURL = "https://dev-license.simulator.example/";//테스트 서버 주소                    
                    break;

                case SeverRoot.ServiceServer:
                    rootURL = "https://license.simulator.example/";//서비스 서버 주소
                    break;

                case SeverRoot.BetaServer:
                    rootURL = "https://beta-license.simulator.example/";
                    break;

                // CustomURL is read as it stands when Initialize runs.
                case SeverRoot.CustomServer:
                    rootURL = CustomURL;
                    break;

                case SeverRoot.LocalServer:
                    rootURL = localAddress;
                    break;

            }
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #endregion

        #region Post Request

        /// <summary>
        /// 웹 api를 사용하여 post request
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="_uiMessageSeq"></param>
        public void PostRequest(Message msg, uint _uiMessageSeq = 0)
        {
            // With no internet the request is dropped after a notice, so no coroutine starts and
            // the callback never runs.
            if(false == LauncherManager.CheckForInternetConnection())
            {
                MonoSingleton<MainUIManager>.instance.NoticeAlarm("There is no internet connection.");
                return;
            }

            WWWForm wwwForm = new WWWForm();

            // A Message built with null parameters posts an empty form.
            if (msg.parameters != null)
            {
                foreach (var pair in msg.parameters)
                {
                    wwwForm.AddField(pair.Key, pair.Value);
                }
            }

            StartCoroutine(Post(msg, wwwForm));
        }

        /// <summary>
        /// The coroutine waits for the send to finish and handles the reply inside the using block,
        /// before the request is disposed, because the reply text is read from it.
        /// </summary>
        IEnumerator Post(Message msg, WWWForm _wwwForm)
        {
            using (UnityWebRequest www = UnityWebRequest.Post(rootURL + msg.reqURL, _wwwForm))
            {                
                yield return www.SendWebRequest();
                ReceiveResponse(www, msg);
            }
        }
        #endregion

        #region Post Response

        void ReceiveResponse(UnityWebRequest www, Message msg)
        {
            WEB_LOGIC_ERROR_TYPE Netwait_state;

            // An empty error string means the transfer succeeded; the body must then be JSON with
            // a numeric result field, otherwise the parse throws.
            if (string.IsNullOrEmpty(www.error))
            {
                NetworkManager.Instance.IsConnected = true;

                //여기서 웹에서 던져준 무결성체크를 날려줌. PASS면 다음 함수 넘어가기

                Netwait_state = (WEB_LOGIC_ERROR_TYPE)(int.Parse(JObject.Parse(www.downloadHandler.text)["result"].ToString()));

                // The result number is cast straight to WEB_LOGIC_ERROR_TYPE, and only SUCCESS
                // passes the raw body and the Message on to the callback.
                if (!MonoSingleton<WebMessageManager>.instance.isLogicError(Netwait_state))
                {
                    msg.deleProcessResponse(www.downloadHandler.text, msg);
                }                
                else//logic error
                {
                    MonoSingleton<MainUIManager>.instance.NoticeAlarm(
                     string.Format("Receive Error : {0}", MonoSingleton<WebMessageManager>.instance.GetLogicErrorMsg(Netwait_state)));
                }
                
            }
            else //network error
            {
                Debug.Log(www.error);
                
                NetworkManager.Instance.IsConnected = false;

                // The text before the first space is taken as the code, so an error starting with
                // 408 gives "408". Every listed code only logs, and the notice below is shown for
                // all network errors.
                string[] errLevel = www.error.Split(' ');

                if (errLevel[0] == "406")
                {
                    Debug.Log("page error : " + errLevel[0]);
                }
                else if (errLevel[0] == "408" || errLevel[0] == "409")
                {
                    Debug.Log("page error : " + errLevel[0]);
                }
                else if (errLevel[0] == "500")
                {
                    Debug.Log("page error : " + errLevel[0]);
                }
                else if (errLevel[0] == "501" || errLevel[0] == "505")
                {
                    Debug.Log("page error : " + errLevel[0]);
                }

                MonoSingleton<MainUIManager>.instance.NoticeAlarm(string.Format("Receive Error : {0}", errLevel[0]));
            }
        }
        #endregion
    }

}
