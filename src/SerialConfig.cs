/*
 * Serial-line settings that default to COM3, 19200 baud, 8 data bits, no parity, one stop bit and
 * no handshake. SetSerialPort applies them to a SerialPort.
 */
using System;
using System.IO.Ports;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class SerialConfig
{
    public string portName = "COM3";
    public int baudRate = 19200;
    public Parity parity = Parity.None;
    public int portDataBits = 8;
    public StopBits stopBits = StopBits.One;
    public Handshake handshake = Handshake.None;
    public int readCount;

    public SerialConfig() { }
    /// <summary>
    /// readCount is not copied, so it starts at 0 in the copy.
    /// </summary>
    public SerialConfig(SerialConfig _config)
    {
        portName = _config.portName;
        baudRate = _config.baudRate;
        parity = _config.parity;
        portDataBits = _config.portDataBits;
        stopBits = _config.stopBits;
        handshake = _config.handshake;
    }

    /// <summary>
    /// Called by CSerial before the port is opened or reopened. The three enum settings go by name
    /// through MParse.TryParse, and each falls back to None when that call fails.
    /// </summary>
    public void SetSerialPort(SerialPort serialPort)
    {
        serialPort.PortName = portName;
        serialPort.BaudRate = baudRate;

        // 입력문자열을 분석하여 원하는 자료형 값으로 설정, Parity 변환
        if (!MParse.TryParse(parity.ToString(), out System.IO.Ports.Parity temp_parity, false))
            temp_parity = System.IO.Ports.Parity.None;
        serialPort.Parity = temp_parity;

        serialPort.DataBits = portDataBits;

        // StopBits 변환
        if (!MParse.TryParse(stopBits.ToString(), out System.IO.Ports.StopBits temp_stopBits, false))
            temp_stopBits = System.IO.Ports.StopBits.None;
        serialPort.StopBits = temp_stopBits;

        // Handshake 변환
        if (!MParse.TryParse(handshake.ToString(), out System.IO.Ports.Handshake temp_handshake, false))
            temp_handshake = System.IO.Ports.Handshake.None;
        serialPort.Handshake = temp_handshake;
    }
}
