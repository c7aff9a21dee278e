using System;
using System.Collections.Concurrent;
using LCM.LCM;

/// <summary>
/// Publishes messages of type T on its channel, or (as Subscriber) queues the messages that arrive
/// there until ReadMessage takes them. All handlers share LCM.Singleton.
/// </summary>
public class CLcmHandler<T> : CommBehavior<T>, LCMSubscriber where T : LCMEncodable
{
    LCM.LCM.LCM lcm;
    LcmHandlerConfig lcmConfig;
    ConcurrentQueue<LCMDataInputStream> receivedQueue = new ConcurrentQueue<LCMDataInputStream>();

    public override void Connect<TConfig>(TConfig _CommConfig)
    {
        base.Connect(_CommConfig);
        // A copy: callers reuse one config object for several handlers.
        lcmConfig = new LcmHandlerConfig((LcmHandlerConfig)Convert.ChangeType(_CommConfig, typeof(LcmHandlerConfig)));
        lcm = LCM.LCM.LCM.Singleton;
        if (lcmConfig.handlerType == LcmHandlerType.Subscriber)
            lcm.Subscribe(lcmConfig.Channel, this);
        isConnected = true;
    }

    public override void Disconnect()
    {
        if (isConnected && lcmConfig.handlerType == LcmHandlerType.Subscriber)
            lcm.Unsubscribe(lcmConfig.Channel, this);
        isConnected = false;
    }

    public override void Reconnect<TConfig>(TConfig _CommConfig)
    {
        Disconnect();
        Connect(_CommConfig);
    }

    public override bool WriteMessage(T _Message)
    {
        if (!isConnected || lcmConfig.handlerType != LcmHandlerType.Publisher)
            return false;
        lcm.Publish(lcmConfig.Channel, _Message);
        return true;
    }

    /// <summary>Hands over the oldest received message still encoded, fingerprint first.</summary>
    public bool ReadMessage(ref LCMDataInputStream _Message)
    {
        return receivedQueue.TryDequeue(out _Message);
    }

    /// <summary>Decodes the oldest received message through T's checking constructor.</summary>
    public override bool ReadMessage(ref T _Message, bool _flushBuffer = false)
    {
        LCMDataInputStream ins = null;
        if (!ReadMessage(ref ins))
            return false;
        _Message = (T)Activator.CreateInstance(typeof(T), ins);
        return true;
    }

    public void MessageReceived(LCM.LCM.LCM _lcm, string _channel, LCMDataInputStream _ins)
    {
        receivedQueue.Enqueue(_ins);
    }
}
