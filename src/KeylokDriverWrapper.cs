using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System;
using keylokCSharpDemo;

public class DataKeylokLicenseInfo
{
    public int index;
    public KeylokType name;
    public int proMaj;
    public int proMin;
    public int proClass;
    public int maxMajVer;
    public int maxMinVer;
    public DataKeylokLicenseInfo()
    {
        this.index = 0;
        this.name = KeylokType.Trial;
        this.proMaj = 0;
        this.proMin = 0;
        this.proClass = 0;
        this.maxMajVer = 0;
        this.maxMinVer = 0;
    }
}

public class KeylokDriverWrapper : MonoBehaviour
{
    KeylokDriverBase drv;
    const ushort MasterKeylokNumber = 65535;

    [Header("Keylok Value")]
    public short ProductMajNum;
    public short ProductMinNum;
    public short ProductClass;
    public short MaxMajVer;
    public short MaxMinVer;
    public Dictionary<KeylokType, DataKeylokLicenseInfo> dicKeylokLicenseInfo = new Dictionary<KeylokType, DataKeylokLicenseInfo>();

    [Header("Keylok Check Period")]
    public float CheckPeriod = 2.0f;
    float stackDeltaTime = 0.0f;

    public ManualResetEvent IsConnected { get; private set; }

    public LicenseInfo LcsInfo;
    bool KeyCheckResult;
    bool prevConnectedState;
    int falseCount;

    Thread threadHandler;

    bool ReadCheck;

    bool bPresentCheck;

    void Awake()
    {
        drv = KeylokDriverLinux.Instance;
        LcsInfo = new LicenseInfo();

        CheckPeriod = 1.0f;
    }
    public bool GetKeyCheckResult()
    {
        return KeyCheckResult;
    }
    public int GetFalseCount()
    {
        return falseCount;
    }

    void Start()
    {
        drv.Reset();

        threadHandler = new Thread(CheckKeylok);
        threadHandler.Start();
    }

    private void OnDisable()
    {
        if (threadHandler != null)
        {
            threadHandler.Abort();
        }
    }

    void CheckKeylok()
    {
        while (true)
        {
#if UNITY_EDITOR
            CheckKeylok_StandaloneMode();
#else
		CheckKeylok_StandaloneMode();
#endif
            stackDeltaTime = 0;
            Thread.Sleep(100);
        }
    }

    void CheckKeylok_EditorMode()
    {
        LcsInfo.SerialNum = 0;
        LcsInfo.MajNum = 0;
        LcsInfo.MinMum = 0;
        LcsInfo.PrdClassNum = (ushort)2;
        LcsInfo.UserName = "Editor Mode";
        KeyCheckResult = true;
    }

    void CheckKeylok_StandaloneMode()
    {
        bPresentCheck = false;
        System.Boolean b = true;

        b = drv.IsPresent();
        bPresentCheck = true;

        // if the key was disconnected
        if (prevConnectedState && !b)
        {
            drv.Reset();
        }
        prevConnectedState = b;
        if (!b)
        {
            LcsInfo.SerialNum = 0;
            LcsInfo.MajNum = 0;
            LcsInfo.MinMum = 0;
            LcsInfo.PrdClassNum = (ushort)0;
            LcsInfo.UserName = "No License";
            KeyCheckResult = false;
            ReadCheck = false;
            falseCount++;
            return;
        }
        falseCount = 0;
        if (ReadCheck == false)
        {
            ReadCheck = true;
            drv.AuthorizeRead();
            var number = drv.ReadSerialNo();

            ushort[] buf = new ushort[30];
            string userStr = null;
            for (var i = 0; i < 30; ++i)
            {
                buf[i] = drv.ReadRegister(i);
                if (i >= 10)
                {
                    userStr += Convert.ToChar((buf[i] >> 8) & 0xff);
                    userStr += Convert.ToChar(buf[i] & 0xff);
                }
            }
            LcsInfo.MajNum = (ushort)buf[0];
            LcsInfo.MinMum = (ushort)buf[1];
            LcsInfo.PrdClassNum = (ushort)buf[2];
            LcsInfo.SerialNum = number;

            DataKeylokLicenseInfo target = null;
            if (dicKeylokLicenseInfo.TryGetValue((KeylokType)(int)LcsInfo.PrdClassNum, out target))
            {
                ProductMajNum = (short)target.proMaj;
                ProductMinNum = (short)target.proMin;
            }
            LcsInfo.UserName = number.ToString();
        }
        KeyCheckResult = true;

    }
    public void Reset()
    {
        drv.Reset();


    }

}
