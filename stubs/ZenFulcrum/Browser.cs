// Stand-in for the ZenFulcrum embedded browser: a Browser component that shows nothing and only
// keeps (and logs) the URL it is told to show.
using UnityEngine;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        string m_Url = "";
        public string Url
        {
            get => m_Url;
            set { m_Url = value; Debug.Log("[Browser] " + value); }
        }
    }
}
