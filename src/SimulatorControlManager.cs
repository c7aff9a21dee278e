/*
 * Runs a UDP control channel on loopback. A background thread only queues the datagrams it
 * receives, and Update decodes them on the main thread. A valid command on the LAUNCHER platform
 * becomes a control object built by LauncherControlBaseCreate. That control is invoked and reports
 * back through SetControlState, which sends one answer per remote command. A rejected command is
 * answered at once with its error. Close must run before shutdown: closing the socket makes the
 * blocked Receive throw, and Join then waits for the thread to end. The stage and status fields
 * are written into every answer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Remote control over UDP on 127.0.0.1.
/// Command (to hostPort):        command (int16) | option (UTF-8)
/// Answer (to destinationPort):  platform (1) | stage (1) | status (1, LAUNCHER_STATUS2) | command (int16) | option (UTF-8) | result (1)
/// </summary>
public class SimulatorControlManager : Single.MonoSingleton<SimulatorControlManager>
{
    public UDPConfig m_UDPConfig = new UDPConfig() { destinationPort = 9091 }; // only the ports are used, always on loopback
    public PLATFORM m_ePLATFORM_TYPE = PLATFORM._BEGIN;

    LAUNCHER_STAGE m_eStage = LAUNCHER_STAGE.LOGIN_WAIT;
    string m_strStatus = string.Empty;
    ControllBase m_Control; // last command, answered with its result
    /// <summary>
    /// Maps a command and its option to the control object that runs it.
    /// </summary>
    ControlBaseCreate m_ControlCreate = new LauncherControlBaseCreate();

    UdpClient m_Udp;
    Thread m_Thread;
    /// <summary>
    /// The queue is the only state the receive thread and the main thread share.
    /// </summary>
    LockedQueue<QueuedMessage> m_Queue = new LockedQueue<QueuedMessage>();

    public override void Initialize()
    {
        base.Initialize();
        m_bRelease = false;
        // Once bound, further Initialize calls keep the existing socket and thread instead of
        // binding the port again.
        if (m_Udp != null) return;
        try
        {
            // The thread gets its own reference to the socket, so Close can null m_Udp while
            // Receive still holds the client it must unblock.
            UdpClient udp = m_Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, m_UDPConfig.hostPort));
            m_Thread = new Thread(() => Receive(udp)) { IsBackground = true, Name = "SimulatorControl" };
            m_Thread.Start();
        }
        catch (SocketException e)
        {
            MLog.Log(LOG_LEVEL.LEVEL0, string.Format("[SimulatorControlManager] port {0}: {1}", m_UDPConfig.hostPort, e.Message));
            // If binding fails, for example because the port is in use, no thread starts and m_Udp
            // stays null, so SendControllState sends nothing.
            return;
        }
        SendControllState(); // reopened after the simulator: tell the state
    }

    public override void Release()
    {
        base.Release();
        Close();
    }

    public override void OnDestroy()
    {
        Close();
        base.OnDestroy();
    }

    void OnApplicationQuit()
    {
        Close();
    }

    void Close()
    {
        if (m_Udp == null) return;
        m_Udp.Close(); // ends Receive
        m_Udp = null;
        // The socket is closed before Join; joining first would wait forever on the blocked
        // Receive.
        m_Thread.Join();
    }

    void Receive(UdpClient udp)
    {
        IPEndPoint from = null;
        try
        {
            while (true) m_Queue.Enqueue(new QueuedMessage { RecvBuffer = udp.Receive(ref from) });
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
        catch (NullReferenceException) { } // closed while the thread was entering Receive
    }

    void Update()
    {
        while (m_Queue.Count > 0) OnCommand(m_Queue.Dequeue().RecvBuffer);
    }

    void OnCommand(byte[] data)
    {
        // A datagram too short to hold a command is dropped without an answer.
        if (data.Length < 2) return;
        // BitConverter reads in machine byte order. On a little-endian machine, bytes 05 00
        // followed by "abc" give command 5 and option "abc".
        LAUNCHER_COMMAND command = (LAUNCHER_COMMAND)BitConverter.ToInt16(data, 0);
        string option = Encoding.UTF8.GetString(data, 2, data.Length - 2);
        bool known = command > LAUNCHER_COMMAND._BEGIN && command < LAUNCHER_COMMAND._End && Enum.IsDefined(typeof(LAUNCHER_COMMAND), command);

        // The platform is checked first, so a non-LAUNCHER platform answers Invalid_platform even
        // for a known command.
        CONTROL_RESULT error = m_ePLATFORM_TYPE != PLATFORM.LAUNCHER ? CONTROL_RESULT.Invalid_platform
            : !known ? CONTROL_RESULT.No_command
            : CONTROL_RESULT.success;
        if (error != CONTROL_RESULT.success)
        {
            m_Control = new ControllBase();
            m_Control.SetCommand(command.ToString(), option);
            m_Control.ControlResult = error;
            SendControllState();
            return;
        }

        m_Control = m_ControlCreate.GetControllBaseLaucnher(command, option);
        m_Control.CommandEventInvoke(); // the control answers through SetControlState
    }

    public void SetControlState(LAUNCHER_STAGE stage, string command, CONTROL_RESULT result)
    {
        m_eStage = stage;
        // A report for another command, such as a login made in the UI, replaces m_Control with a
        // fresh control that has an empty option.
        if (m_Control == null || !m_Control.GetEqualCommand(command))
        {
            m_Control = new ControllBase();
            m_Control.SetCommand(command, string.Empty);
        }
        m_Control.ControlResult = result;
        if (m_Control.m_bInvokeCheck) // a remote command is answered once
        {
            m_Control.m_bInvokeCheck = false;
            SendControllState();
        }
    }

    public void SetStatus(string status)
    {
        m_strStatus = status;
    }

    public void Waitinit()
    {
        m_strStatus = string.Empty; // back to waiting
    }

    public void SendControllState()
    {
        // Nothing is sent before the socket is bound or before any command or state exists.
        if (m_Udp == null || m_Control == null) return;
        byte[] bCommand = new byte[2], bOption = null, bResult = new byte[1];
        m_Control.GetControllData(ref bCommand, ref bOption, ref bResult);

        // The packet is 5 header bytes, then the option, then 1 result byte. A 3-byte option gives
        // a 9-byte packet: the option sits at bytes 5 to 7 and the result at byte 8.
        byte[] packet = new byte[6 + bOption.Length];
        packet[0] = (byte)m_ePLATFORM_TYPE;
        packet[1] = (byte)m_eStage;
        packet[2] = (byte)CommonFunc.GetEnum<LAUNCHER_STATUS2>(m_strStatus);
        Array.Copy(bCommand, 0, packet, 3, 2);
        Array.Copy(bOption, 0, packet, 5, bOption.Length);
        packet[packet.Length - 1] = bResult[0];
        try
        {
            // A failed send is dropped silently, and the command gets no answer.
            m_Udp.Send(packet, packet.Length, new IPEndPoint(IPAddress.Loopback, m_UDPConfig.destinationPort));
        }
        catch (SocketException) { }
    }
}
