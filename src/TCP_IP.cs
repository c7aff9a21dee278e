/*
 * TCP transport that frames each message as a 4-byte big-endian length followed by the body.
 * Connect starts an asynchronous connect, and its callback sets the connected flag and begins a
 * receive chain. HeaderReceived collects the 4 header bytes, BodyReceived collects the body,
 * OnResponse queues it, and BeginReceive starts the next header. Socket callbacks run on pool
 * threads and share the socket and buffers under lockObject. Callers pull messages from the
 * LockedQueue with PopMessage or ReadMessage, which block until one arrives.
 */
using System.CodeDom;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TcpHandlerConfig
{
    [SerializeField] public string destIP = "127.0.0.1";
    [SerializeField] public int destPort = 13001;
    [SerializeField] public int ConnectionTimeout = 1000;

    
    public TcpHandlerConfig() { }
    public TcpHandlerConfig(TcpHandlerConfig _cfg)
    {
        destIP = _cfg.destIP;
        destPort = _cfg.destPort;
        ConnectionTimeout = _cfg.ConnectionTimeout;
    }
}


public class CTCP : CommBehavior<byte[]>
{
    /// <summary>
    /// Guards tcpSocket, headerBuffer, bodyBuffer and size, which the receive callbacks and
    /// Disconnect touch from different threads.
    /// </summary>
    object lockObject = new object();

    TcpHandlerConfig tcpConfig; // 주소와 포트번호 등을 저장하는 클래스
    private IPEndPoint destIPEndPoint; // 목저지 IP와 포트번호

    private byte[] headerBuffer = new byte[headerSize];
  
    public Socket tcpSocket; // 소켓
    public const int headerSize = 4;

    private byte[] bodyBuffer; // 헤당 body에 대한 원본 데이터 버퍼
    private int size; // body 크기
    private LockedQueue<QueuedMessage> messageQueue = new LockedQueue<QueuedMessage>(); //들어오는 메시지를 담을 queue. 중앙에서 처리해줌.
    
    private int seq;

    public int QueueSize { get { return messageQueue.Count; } }

    public bool isConnect()
    {
        return isConnected;
    }

    public override void Connect<T>(T _CommConfig)
    {
        try
        {
            // On an instance already marked connected, this throws ApplicationException, which the
            // catch below handles.
            base.Connect(_CommConfig);

            tcpConfig = (TcpHandlerConfig)Convert.ChangeType(_CommConfig, typeof(TcpHandlerConfig));

            destIPEndPoint = new IPEndPoint(IPAddress.Parse(tcpConfig.destIP), tcpConfig.destPort);

            lock (lockObject)
            {
                tcpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            // Connect returns before the connection exists. Callers poll IsCommConnected until the
            // callback sets it.
            isConnected = false;

            lock (lockObject)
            {
                tcpSocket.BeginConnect(destIPEndPoint, (IAsyncResult state) => {
                    try { tcpSocket.EndConnect(state); } catch (SocketException) { }
                    if (!tcpSocket.Connected)
                    {
                        Debug.Log("연결 실패");
                        return;
                    }

                    isConnected = true;

                    SocketError e;
                    tcpSocket.BeginReceive(headerBuffer, 0, headerSize, SocketFlags.None, out e, new AsyncCallback(HeaderReceived), 0);

                }, null);
            }
        }
        catch (NullReferenceException e)
        {
            Debug.Log("NullReferenceException");
            isConnected = false;
            return;
        }
        catch (ArgumentException e)
        {
            Debug.Log("ArgumentException");
            isConnected = false;
            return;
        }
        catch (ApplicationException e)
        {
            Debug.Log("ApplicationException");
            isConnected = false;
            return;
        }
    }

    private void HeaderReceived(IAsyncResult iar)
    {
        Debug.Log("HeaderReceived");
        lock (lockObject)
        {
            if (tcpSocket == null || !tcpSocket.Connected)
                return;

            SocketError errorCode;
            int transfered = tcpSocket.EndReceive(iar, out errorCode);
            // Adds this chunk to the count carried in AsyncState, so a header arriving as 3 bytes
            // and then 1 byte totals 4.
            int received = (int)iar.AsyncState + transfered;

            // Zero bytes means the peer closed the connection. Disconnect takes lockObject again,
            // which works because Monitor locks are reentrant on the same thread.
            if (transfered == 0)
            {
                Disconnect();
                return;
            }

            // Short header: the rest is read into the remaining slots, and the running total is
            // carried along.
            if (received < headerSize)
            {
                tcpSocket.BeginReceive(headerBuffer, received, headerSize - received, SocketFlags.None, out errorCode, new AsyncCallback(HeaderReceived), received);
                return;
            }

            // The length is sent big-endian. Reversing it on little-endian machines lets
            // BitConverter read bytes 00 00 01 00 as 256.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(headerBuffer);

            size = BitConverter.ToInt32(headerBuffer, 0);
            if (size < 0)
            {
                Debug.Log("Invalid body size : " + size);
                Disconnect();
                return;
            }
            bodyBuffer = new byte[size];
            tcpSocket.BeginReceive(bodyBuffer, 0, size, SocketFlags.None, new AsyncCallback(BodyReceived), 0);
        }
    }

    private void BodyReceived(IAsyncResult iar)
    {
        lock (lockObject)
        {
            if (tcpSocket == null || !tcpSocket.Connected)
                return;

            SocketError errorCode;
            int received = (int)iar.AsyncState;
            int transfered = tcpSocket.EndReceive(iar, out errorCode);
            int allRecvSize = transfered + received;

            // Body incomplete: reading continues at allRecvSize. For example, size 100 with 60
            // bytes received asks for the remaining 40.
            if (allRecvSize < size)
            {
                if (transfered == 0)
                {
                    Disconnect();
                    return;
                }
                int remainSize = size - allRecvSize;
                tcpSocket.BeginReceive(bodyBuffer, allRecvSize, remainSize, SocketFlags.None, new AsyncCallback(BodyReceived), allRecvSize);
                return;
            }

            // Only a complete body is queued. Clearing the buffer and calling BeginReceive
            // restarts the header cycle for the next message.
            OnResponse(bodyBuffer);
            bodyBuffer = null;
            BeginReceive();
        }
    }

    public void BeginReceive()
    {
        SocketError errorCode;
        tcpSocket.BeginReceive(headerBuffer, 0, headerSize, SocketFlags.None, out errorCode, new AsyncCallback(HeaderReceived), 0);
    }

    public void OnResponse(byte[] recv)
    {
        var sto = new QueuedMessage();
        sto.RecvBuffer = recv;
        messageQueue.Enqueue(sto);
    }

    public override void Disconnect()
    {

        if (tcpSocket == null)
            return;

        // Close is attempted under the lock. Whatever happens, the finally block clears the flag
        // and nulls the socket, so pending callbacks see null and return.
        try
        {
            lock (lockObject)
            {
                tcpSocket.Close();
            }

     
        }
        catch(SocketException e)
        {
            return;
        }
        catch (ArgumentException e)
        {
            return;
        }
        finally
        {

            isConnected = false;
            lock (lockObject)
            {
                tcpSocket = null;
            }
        }
    }

    


    public override void Reconnect<T>(T _TcpConfig)
    {
        Disconnect();
        this.Connect(_TcpConfig);
    }
    /// <summary>
    /// Blocks the calling thread until a message is queued, because LockedQueue.Dequeue waits while
    /// the queue is empty.
    /// </summary>
    public QueuedMessage PopMessage()
    {
        Debug.Log("PopCommand - messageQueue.Count : " + messageQueue.Count);
        return messageQueue.Dequeue();
    }

    public override bool WriteMessage(byte[] msg)
    {
        byte[] buffer = new byte[msg.Length + headerSize];

        // HostToNetworkOrder puts the length in big-endian order. A 10-byte message is sent as 00
        // 00 00 0A followed by the 10 body bytes.
        Buffer.BlockCopy(BitConverter.GetBytes(IPAddress.HostToNetworkOrder(msg.Length)), 0, buffer, 0, headerSize);
        Buffer.BlockCopy(msg, 0, buffer, headerSize, msg.Length);

        BeginSend(buffer, null);
        return true;
    }

    private void BeginSend(byte[] _message, Action<int> sendCallback = null)
    {
        // The callback passes the AsyncState value seq to sendCallback, not a byte count. It
        // completes the send only while the socket is still open.
        tcpSocket.BeginSend(_message, 0, _message.Length, SocketFlags.None, new AsyncCallback((IAsyncResult iar) => {
            if (sendCallback != null)
                sendCallback((int)iar.AsyncState);
            Debug.Log("End Send");
            SocketError errorCode;
            lock (lockObject)
            {
                if (tcpSocket != null && tcpSocket.Connected)
                    tcpSocket.EndSend(iar, out errorCode);
            }
        }), seq);
    }

    public override bool ReadMessage(ref byte[] _Message, bool _flushBuffer = false)
    {
        QueuedMessage data = PopMessage();
        // Copies the dequeued body so the caller gets its own array. _flushBuffer is not used, and
        // the call blocks until a message exists.
        _Message = new byte[data.RecvBuffer.Length];
        Array.Copy(data.RecvBuffer, 0, _Message, 0, data.RecvBuffer.Length);
        return true;
    }
}
