/*
 * Serializable settings for a ROS bridge handler: direction, topic, frame IDs, timeout and server
 * address. They are editable in the Unity inspector and can be copied between handlers.
 */
using RosSharp.RosBridgeClient;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class RosHandlerConfg
{

    [SerializeField] public RosHandlerType handlerType = RosHandlerType.Publisher;
    [SerializeField] public int ConnectionTimeout = 1000;
    /// <summary>
    /// The URL and the separate IP and port fields are independent values here. Changing one does
    /// not update the others.
    /// </summary>
    [SerializeField] public string RosBridgeServerUrl = "ws://127.0.0.1:9090";
    [SerializeField] public string RosBridgeIP = "127.0.0.1";
    [SerializeField] public int RosBridgePort = 9090;
    [SerializeField] public string Topic = "/dafault_topic";
    [SerializeField] public bool RosMessageOnOff = true;
    [SerializeField] public string frameID = string.Empty;
    [SerializeField] public string childFrameID = string.Empty;

    public RosHandlerConfg() { }
    /// <summary>
    /// Sets only direction, topic, frame IDs and the message switch. Timeout and bridge address
    /// keep their defaults.
    /// </summary>
    public RosHandlerConfg(RosHandlerType _HandlerType, string _Topic, string _FrameID = "", string _ChildFrameID = "", bool _rosMessageOnOff= true) { handlerType = _HandlerType; Topic = _Topic; frameID = _FrameID; childFrameID = _ChildFrameID; RosMessageOnOff = _rosMessageOnOff;  }
    /// <summary>
    /// Copies all nine fields, so the new object can be edited without changing the source.
    /// </summary>
    public RosHandlerConfg(RosHandlerConfg _rosHandlerConfig)
    {
        handlerType = _rosHandlerConfig.handlerType;
        ConnectionTimeout = _rosHandlerConfig.ConnectionTimeout;
        RosBridgeServerUrl = _rosHandlerConfig.RosBridgeServerUrl;
        RosBridgeIP = _rosHandlerConfig.RosBridgeIP;
        RosBridgePort = _rosHandlerConfig.RosBridgePort;
        Topic = _rosHandlerConfig.Topic;
        frameID = _rosHandlerConfig.frameID;
        childFrameID = _rosHandlerConfig.childFrameID;
        RosMessageOnOff = _rosHandlerConfig.RosMessageOnOff;
    }
}
