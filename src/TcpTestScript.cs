/*
 * Test driver for CTCP. A coroutine connects to the default endpoint and waits frame by frame for
 * the connect callback. It then sends one JSON payload and drains received messages every frame.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TcpTestScript : MonoBehaviour
{
    CTCP tcp;

    void Start()
    {
        StartCoroutine(InitSocket());
    }

    IEnumerator InitSocket()
    {
        Debug.Log("InitSocket Coroutine");

        tcp = new CTCP();

        // A new CTCP has no socket yet, so this branch runs on first start.
        if (tcp.tcpSocket == null || (tcp.tcpSocket != null && !tcp.tcpSocket.Connected))
        {
            tcp.Connect(new TcpHandlerConfig());
            Debug.Log("tcpHandler.IsCommConnected() = " + tcp.IsCommConnected());
            // Yields one frame per check with no time limit, so the coroutine waits as long as the
            // connection takes.
            while (!tcp.IsCommConnected())
            {
                
                yield return null;
            }
            Debug.Log("connect Done");
            TestPacketSend();

            StartCoroutine(co_checksocket());
            Debug.Log("co_checksocket");
        }
    }

    void TestPacketSend()
    {
        Debug.Log("TestPacketSend");
        string data = "{\"test\":1}";
        byte[] dataArr = Encoding.UTF8.GetBytes(data);

        tcp.WriteMessage(dataArr);
    }

    void CheckSocket()
    {
        if (tcp.tcpSocket == null)
            return;

        if (tcp.IsCommConnected())
        {
            // Checking QueueSize first means PopMessage, which blocks on an empty queue, is only
            // called when a message is waiting.
            while (tcp.QueueSize > 0)
            {
                tcp.PopMessage();
                Debug.Log("CheckSocket Process");
            }
        }
    }

    IEnumerator co_checksocket()
    {
        while (true)
        {
            yield return null;
            CheckSocket();
        }
    }
}
