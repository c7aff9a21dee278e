/*
 * Serial-port transport for byte arrays, built on CommBehavior. Connect applies a SerialConfig and
 * opens a SerialPort. A static table keeps one SerialPort per port name, so instances that name
 * the same port share it. WriteMessage and ReadMessage move bytes under short timeouts and report
 * failures as false. Disconnect, which the finalizer also runs, closes the port.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.IO.Ports;
using System.Collections.Generic;

public class CSerial : CommBehavior<byte[]>
{
    /// <summary>
    /// Shared by all instances. An entry is added on the first Connect for a name, and this class
    /// never removes entries.
    /// </summary>
    static Dictionary<string, SerialPort> portsCreated = new Dictionary<string, SerialPort>();
    /// <summary>
    /// Read buffer size in bytes. Each read allocates this much and then shrinks the buffer to the
    /// count received.
    /// </summary>
    public int MaxReadCount = 1024;
    SerialPort serialPort;
    SerialConfig serialConfig;

    ~CSerial()
    {
        Disconnect();
    }

    public override void Connect<T>(T _SerialConfig)
    {
        serialConfig = (SerialConfig)Convert.ChangeType(_SerialConfig, typeof(SerialConfig));

        if (!portsCreated.ContainsKey(serialConfig.portName))
        {
            serialPort = new SerialPort();
            // The port is registered before the system check below. A later Connect for this name
            // therefore takes the reuse branch, even if this call returns early.
            portsCreated.Add(serialConfig.portName, serialPort);
            serialConfig.SetSerialPort(serialPort);

            // If the name is not a system port, the method returns without opening anything, and
            // isConnected keeps its old value.
            bool isPortNameExistInSystem = Array.IndexOf(SerialPort.GetPortNames(), serialPort.PortName) >= 0;
            if (!isPortNameExistInSystem)
                return;
            serialPort.ReadTimeout = 1;
            serialPort.WriteTimeout = 10;
            serialPort.Open();

            if (serialPort.IsOpen)
            {
                isConnected = true;
            }
            else
            {
                isConnected = false;
                throw new ApplicationException(string.Format(
                        "[ERROR] Failed to open a serial port {0} due to an unknown error", serialPort.PortName));
            }
        }
        else
        {
            // If the shared port is already open, this instance is simply marked connected. If it
            // is closed, this config is applied and the port is reopened, which is the path
            // Reconnect relies on.
            serialPort = portsCreated[serialConfig.portName];
            if (serialPort.IsOpen)
            {
                isConnected = true;
            }
            else
            {
                serialConfig.SetSerialPort(serialPort);

                bool isPortNameExistInSystem = Array.IndexOf(SerialPort.GetPortNames(), serialPort.PortName) >= 0;
                if (!isPortNameExistInSystem)
                   return;
                serialPort.ReadTimeout = 1;
                serialPort.WriteTimeout = 10;

                serialPort.Open();
                if (serialPort.IsOpen)
                {
                    isConnected = true;
                }
                else
                {
                    isConnected = false;
                    throw new ApplicationException(string.Format(
                            "[ERROR] Failed to open a serial port {0} due to an unknown error", serialPort.PortName));
                }
            }
        }
    }

    public override void Disconnect()
    {
        if (serialPort == null)
            return;

        isConnected = false;
        // This closes the shared SerialPort, so other instances using the same port name find it
        // closed.
        serialPort.Close();
    }

    public override void Reconnect<T>(T _SerialConfig)
    {
        SerialConfig config = (SerialConfig)Convert.ChangeType(_SerialConfig, typeof(SerialConfig));
        Disconnect();
        this.Connect<SerialConfig>(config);
    }

    /// <summary>
    /// 
    /// Writes data to serial port.
    /// [Ref 1] : https://docs.microsoft.com/en-us/dotnet/api/system.io.ports.serialport.write?view=dotnet-plat-ext-5.0#System_IO_Ports_SerialPort_Write_System_Byte___System_Int32_System_Int32_
    /// [Ref 2] : https://stackoverflow.com/questions/801584/how-to-test-if-serial-port-was-closed-by-the-other-side
    /// </summary>
    /// <param name="_Message"></param>
    public override bool WriteMessage(byte[] _Message)
    {
        if (serialPort == null)
            throw new NullReferenceException("serialPort must be set before calling this. Call Connect method inadvance!");

        // Any exception from Write, such as a 10 ms write timeout or a closed port, becomes a
        // false return.
        try
        {
            serialPort.Write(_Message, 0, _Message.Length);
        }
        catch (System.TimeoutException e)
        {
            return false;
        }
        catch (InvalidOperationException e)
        {
            return false;
        }
        catch (Exception e)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 
    /// Read incoming message from the serial port.
    /// </summary>
    /// <param name="_Message"></param>
    /// 
    public override bool ReadMessage(ref byte[] _Message, bool _flushBuffer = false)
    {
        if (serialPort == null)
            throw new NullReferenceException("serialPort must be set before calling this. Call Connect method inadvance!");
        if (serialConfig == null)
            throw new NullReferenceException("serialConfig must be set before calling this. Call Connect method inadvance!");

        try
        {
            byte[] received = new byte[MaxReadCount];
            // Read reports how many bytes arrived, so a 1024-byte buffer that receives 7 bytes is
            // cut to length 7.
            Array.Resize(ref received, serialPort.Read(received, 0, MaxReadCount));
            _Message = received;
        }
        catch (System.TimeoutException)
        {
            return false;
        }

        return true;
    }
}
