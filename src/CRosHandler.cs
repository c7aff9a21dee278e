using System;
using System.Collections.Concurrent;
using RosSharp.RosBridgeClient;
using RosSharp.RosBridgeClient.MessageTypes.Std;
using UnityEngine;

public class CRosHandler<T> : CommBehavior<T> where T : Message, new()
{
    private RosHandlerConfg rosConfig;
    private RosSocket rosSocket;
    private ConcurrentQueue<T> receivedMessages = new ConcurrentQueue<T>();

    public override void Connect<TConfig>(TConfig _CommConfig)
    {
        base.Connect(_CommConfig);
        rosConfig = new RosHandlerConfg((RosHandlerConfg)(object)_CommConfig);
        try
        {
            rosSocket = new RosSocket(rosConfig.RosBridgeServerUrl, rosConfig.ConnectionTimeout);
            if (rosConfig.handlerType == RosHandlerType.Publisher)
                rosSocket.Advertise<T>(rosConfig.Topic);
            else if (rosConfig.handlerType == RosHandlerType.Subscriber)
                rosSocket.Subscribe<T>(rosConfig.Topic, m => { if (rosConfig.RosMessageOnOff) receivedMessages.Enqueue(m); });
            else
                throw new NotSupportedException(rosConfig.handlerType.ToString());
            isConnected = true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("ROS bridge connection failed (" + rosConfig.RosBridgeServerUrl + "): " + e.Message);
            rosSocket?.Close();
            rosSocket = null;
        }
    }

    public override void Disconnect()
    {
        if (rosSocket == null)
            return;
        isConnected = false;
        try
        {
            if (rosConfig.handlerType == RosHandlerType.Publisher)
                rosSocket.Unadvertise(rosConfig.Topic);
            else
                rosSocket.Unsubscribe(rosConfig.Topic);
        }
        catch (Exception) { } // the server is gone already
        rosSocket.Close();
        rosSocket = null;
    }

    public override void Reconnect<TConfig>(TConfig _CommConfig)
    {
        Disconnect();
        Connect(_CommConfig);
    }

    public override bool WriteMessage(T _Message)
    {
        if (!isConnected || rosConfig.handlerType != RosHandlerType.Publisher || !rosConfig.RosMessageOnOff)
            return false;

        // frame ids go into the message only where it has a header / child frame id
        if (typeof(T).GetField("header")?.GetValue(_Message) is Header header && !string.IsNullOrEmpty(rosConfig.frameID))
            header.frame_id = rosConfig.frameID;
        if (typeof(T).GetField("child_frame_id") != null && !string.IsNullOrEmpty(rosConfig.childFrameID))
            typeof(T).GetField("child_frame_id").SetValue(_Message, rosConfig.childFrameID);
        try
        {
            rosSocket.Publish(rosConfig.Topic, _Message);
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public override bool ReadMessage(ref T _Message, bool _flushBuffer = false)
    {
        if (!isConnected || !receivedMessages.TryDequeue(out T message))
            return false;
        while (_flushBuffer && receivedMessages.TryDequeue(out T newer))
            message = newer;
        _Message = message;
        return true;
    }
}
