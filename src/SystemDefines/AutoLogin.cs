/*
 * Serializable holder of an ID and a password string, both public fields set together by its only
 * constructor.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace SystemDefines
{
    [System.Serializable]
    public class AutoLogin
    {
        /// <summary>
        /// 아이디
        /// </summary>
        public string ID;

        /// <summary>
        /// 비번
        /// </summary>
        public string PW;


        public AutoLogin(string _ID, string _PW)
        {
            ID = _ID;
            PW = _PW;

        }
    }
}
