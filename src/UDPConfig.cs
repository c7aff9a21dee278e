/*
 * Serializable UDP settings for a local host address and a destination, plus receive timeout,
 * buffer options and an auxiliary header size, with a copy constructor.
 */
using System.Net.Sockets;
using System;
using UnityEngine;

[System.Serializable]
public class UDPConfig
{
    [SerializeField] public string hostIP = "127.0.0.1";
    [SerializeField] public int hostPort = 9090;
    [SerializeField] public string destinationIP = "127.0.0.1";
    [SerializeField] public int destinationPort = 9090;
    [SerializeField] public int receiveTimeout = 10; //(milliseconds)
    [SerializeField] public bool isBufferThreadActivated = false;
    [SerializeField] public int receiveBufferSize = 0;// ((8 * MessageRateHz) * (8 * MessageDataSize + MessageDataSize)

    public int sizeOfAuxHeader = 12; // clock (int): Current time in seconds. nsecs (int): Current time in nanoseconds.

    public UDPConfig() { }
    /// <summary>
    /// Copies all eight fields, including sizeOfAuxHeader, which has no SerializeField attribute,
    /// so a copy keeps the same header size.
    /// </summary>
    public UDPConfig(UDPConfig _config)
    {
        hostIP             =   _config.hostIP            ;
        hostPort           =   _config.hostPort          ;
        destinationIP      =   _config.destinationIP     ;
        destinationPort    =   _config.destinationPort   ;
        receiveTimeout     =   _config.receiveTimeout    ;
        isBufferThreadActivated = _config.isBufferThreadActivated;
        receiveBufferSize = _config.receiveBufferSize;
        sizeOfAuxHeader = _config.sizeOfAuxHeader;
    }
}
