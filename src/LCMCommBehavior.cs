/*
 * Defines the transport contract that the serial and TCP classes implement, plus a serializable
 * settings object for LCM handlers. Subclasses implement the abstract members. They may call the
 * base Connect first so that a second connection is refused.
 */
using LCM.LCM;
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class CommBehavior<MessageType>
{
    [SerializeField] protected CommType commType { get; }
    protected bool isConnected { get; set; }

    public virtual void Connect<T>(T _CommConfig)
    {
        // Throws ApplicationException once the subclass has already flagged itself connected.
        if (isConnected)
            throw new ApplicationException("Already Connected");
    }
    public abstract void Disconnect();
    public abstract void Reconnect<T>(T _CommConfig);
    public abstract bool WriteMessage(MessageType _Message);
    public abstract bool ReadMessage(ref MessageType _Message, bool _flushBuffer = false);

    public bool IsCommConnected()
    {
        return isConnected;
    }
}

    
[System.Serializable]
public class LcmHandlerConfig
{
    public int ConnectionTimeout = 1000; 
    public LcmHandlerType handlerType = LcmHandlerType.Publisher;
    public string Channel = "DafaultChannel";

    public LcmHandlerConfig() { }
    /// <summary>
    /// ConnectionTimeout keeps its default of 1000.
    /// </summary>
    public LcmHandlerConfig(string _Channel, LcmHandlerType _HandlerType) { handlerType = _HandlerType; Channel = _Channel; }
    public LcmHandlerConfig(LcmHandlerConfig _lcmHandlerConfig) { ConnectionTimeout = _lcmHandlerConfig.ConnectionTimeout; handlerType = _lcmHandlerConfig.handlerType; Channel = _lcmHandlerConfig.Channel; }
}
