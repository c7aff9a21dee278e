/*
 * Holds one control command as a name string, option text and a result, and packs them into byte
 * buffers for sending. SetCommand fills the fields that GetControllData later reads.
 */
using System;
using System.Text;

public class ControllBase
{
    public string m_CommandType = string.Empty;
    protected string m_Option = string.Empty;
    public CONTROL_RESULT ControlResult { get; set; }

    public bool m_bInvokeCheck = false;

    public virtual void SetCommand(string _CommandType, string strOption)
    {
        m_CommandType = _CommandType;
        m_Option = strOption;
    }

    public virtual void CommandEventInvoke()
    {
        m_bInvokeCheck = true;
    }

    public bool GetEqualCommand(string _CommandType)
    {
        return m_CommandType.Equals(_CommandType);
    }

    public T GetCommonad<T>()
    {
        return CommonFunc.GetEnum<T>(m_CommandType);
    }


    byte[] GetOption()
    {
        return Encoding.UTF8.GetBytes(m_Option);
    }
    /// <summary>
    /// bcommand must hold at least 2 bytes and bResult at least 1, while bOption is replaced rather
    /// than filled. The command is read as a LAUNCHER_COMMAND and written as a 2-byte short. The
    /// result is narrowed to a byte first, so only one byte of it is copied.
    /// </summary>
    public void GetControllData(ref byte[] bcommand, ref byte[] bOption, ref byte[] bResult)
    {
        //(LAUNCHER_COMMAND)
        Array.Copy(BitConverter.GetBytes((short)GetCommonad<LAUNCHER_COMMAND>()), bcommand, 2); //command;    
        bOption = GetOption(); // option

        Array.Copy(BitConverter.GetBytes((short)(byte)ControlResult), 0, bResult, 0, 1); // result
    }
}
