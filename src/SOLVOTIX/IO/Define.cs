using System;
using UnityEngine;


[System.Serializable]
public enum OPTION_CATEGORY
{
    _BEGIN = default,
    Map,
    EgoVehicle,
    SurroundVehicle,
    Obstacle,
    Pedestrian,
    Function,
    Sensor,
    Network,
    ScenarioEtc,
    MovingObject,
    MapObject,
    Scenario,
    Etc,
    SpawnPoint,
    UsbOption,
    ExtraObject,

    _END
}

[System.Serializable]
public enum MAP_SUBCATEGORY
{
    _BEGIN = default,
    DigitalTwin,
    Virtual,

    _END
}

[System.Serializable]
public enum VEHICLE_SUBCATEGORY
{
    _BEGIN = default,
    Sedan,
    SUV,
    Bus,
    Truck,
    Wagon,
    Misc,
    Custom,
    MPV,
    Random,

    _END
}

[System.Serializable]
public enum OBSTACLE_SUBCATEGORY
{
    _BEGIN = default,
    Standard,
    Custom,
    Effect,
    Animation,
    TrafficLight,

    _END
}

[System.Serializable]
public enum Pedstrain_SUBCATEGORY
{
    _BEGIN = default,
    Adult,
    Child,
    Animal,

    _END
}

[System.Serializable]
public enum Function_SUBCATEGORY
{
    _BEGIN = default,
    Standard,
    Extra,
    Menu,
    Animation,
    Calibration,


    _END
}

[System.Serializable]
public enum Sensor_SUBCATEGORY
{
    _BEGIN = default,
    Standard,
    Extra,

    _END
}
[System.Serializable]
public enum Network_SUBCATEGORY
{
    _BEGIN = default,
    Standard,
    BRIVETRO,
    ERP,
    SOLVOTIX,
    BraroNia,
    JALBEMEX,
    RENLAREN,
    TORBEMEX,

    _END
}
[System.Serializable]
public enum ScenarioEtc_SUBCATEGORY
{
    _BEGIN = default,
    SpawnPoint,
    PedSpawnPoint,

    _END
}
[System.Serializable]
public enum MovingObject_SUBCATEGORY
{
    _BEGIN = default,
    Person,
    Animal,

    _END
}
[System.Serializable]
public enum MapObject_SUBCATEGORY
{
    _BEGIN = default,
    Standard,
    ShadedArea,
    FrictionChangeArea,

    _END
}
[System.Serializable]
public enum UsbOption_SUBCATEGORY
{
    _BEGIN = default,
    BRIVETRO,
    ERP,
    SOLVOTIX,
    BraroNia,
    JALBEMEX,
    RENLAREN,
    PELSALIX,
    TORLENEX,
    IXVITEC,
    MASTER,
    TORBEMEX,

    _END
}

public struct QueuedMessage
{
    public byte[] RecvBuffer;
}

public struct LicenseInfo
{
    public ulong SerialNum;
    public UInt16 MajNum;
    public UInt16 MinMum;
    public UInt16 PrdClassNum;
    public string UserName;
}

public enum PLATFORM
{
    _BEGIN = default,
    LAUNCHER,
    SIMULATOR,
    _End
}

public enum LAUNCHER_STATUS1
{
    _BEGIN = default,
    WAIT,
    _End
}

public enum LAUNCHER_STATUS2
{
    _BEGIN = default,
    VERSION_FIND,
    VERSION_NOT_SELECT,
    SIMULATOR_INSTALL_POSSIBLE,
    ASSET_DOWN_ING,
    SIMULATOR_INTALL_ING,
    LOGINCOMPLETE,
    SIMULATORQUITSUCCES,
    _End
}

public enum SIMULATOR_STATUS1
{
    _BEGIN = default,
    WAIT,
    MAP_VEHICLENOTSELECT,
    LOADING,
    _End
}

public enum SIMULATOR_STATUS2
{
    _BEGIN = default,
    WAIT,
    PAUSE,
    LOADING,
    QUIT,
    MAPSELECTCOMPLATE,
    _End
}

public enum LAUNCHER_STAGE
{
    _BEGIN = default,
    LOGIN_WAIT,
    LOGIN_SUCCESS,
    _End
}

public enum SIMULATOR_STAGE
{
    _BEGIN = default,
    LOBBY,
    PLAY,
    _End
}

public enum CONTROL_RESULT
{
    _BEGIN = default,
    No_command = _BEGIN,
    success,

    Invalid_platform = 17,
    Invalid_stage,
    Invalid_input_option,

    ID_error = 35,
    PW_error,
    Simulator_version_error,
    No_simulator_installed,

    Invalid_map_option = 49,
    Invalid_vehicle_option,
    Network_load_NameError,
    Network_load_InitError,
    Sensor_load_NameError_,
    Sensor_load_InitError,
    Scenario_loading_error,
    _End,
}

public enum LAUNCHER_COMMAND
{
    _BEGIN = default,
    LOGIN,
    SIMULATOR_SELECT,
    SIMULATOR_INSTALL,
    SIMULATOR_EXE,
    LAUNCHER_QUIT = 0x1000,
    LAUNCHER_LOGOUT,
    _End
}

public enum SIMULATOR_COMMAND
{
    _BEGIN = default,
    MAP_VEHICLESELECT,
    SIMULATOR_PAUSE,
    SIMULATOR_PLAY,
    SIMULATOR_NETWORK_SET = 17,
    SIMULATOR_SENSOR_SET,
    SIMULATOR_SCENARIO_SET,
    SIMULATOR_SCENARIO_SAVE,
    SIMULATOR_SESOR_SAVE,
    SIMULATOR_NETWORK_SAVE,
    SIMULATOR_TIME_SET,
    SIMULATOR_WEATHER_SET,
    SIMULATOR_QUIT = 0x1000,
    _End,
}

public enum CommType
{
    _Begin = 0,
    UDP,
    TCP,
    ROS,
    LCM,
    Serial,
    ROS_AUTO,
    Apollo,
    _End,
}
public enum ObstacleObjType
{
    None = 0,
    Vehicle,
    Pedestrian,
    EgoVehicle,
    Obstacle,
    SpawnPoint,
    MovingObject,
    ExtraObstacle,
    TORBEMEXSpawnPoint,
    DestinationPoint,
    StopoverPoint,
    PedSpawnPoint,
    ShadedArea,
    MapObject,
    Calibration,
    FrictionChangeMaterial,
    MapInitSetting,

    MAX = 17
}

public enum ACTION_TYPE
{
    _BEGIN = default,
    SCALE,
    SELECT,

    _END
}

public enum UI_TYPE
{
    _BEGIN = default,
    MAIN,
    SIMULATOR,
    MODIFY,
    NOTICEALARM,
    CHANGEPASSWORD,
    WARNINGKEYLOK,
    NEWLAUNCHERDOWN,
    LOADING,
    ASSETBUNDLEDOWN,

    _END
}

public enum UIControl_Type
{
    _BEGIN = default,
    SELECT,
    INSTALL,
    START,
    DELETE,

    _END
}

public enum EXPANSION_TAP
{
    _BEGIN = default,
    Notice,
    PackageList,

    _END
}

public enum LAUNCHER_TAP
{
    _BEGIN = default,
    Simulator,
    ScenarioRunner,
    _END
}

public enum LOGIN_STATETYPE
{
    _BEGIN = default,
    LOGIN_USB,
    LOGIN_IDCHECK,
    LOGIN_LOCALSERVER,
    _END
}

public enum FILE_TYPE
{
    _BEGIN = default,
    TXT,
    CSV,
    ZIP,

    _END
}

public enum LAUNCHER_STATE_TYPE
{
    _BEGIN = default,
    VERSIONFILE_CHECK,      // DownloadRoutine : 실행시 버전파일(Version.json) 확인

    DOWNLOAD_VERSION,       // 버전파일(Version.json) 
    DOWNLOAD_VERSIONING,    
    DOWNLOAD_CLIENTDATA,    // 클라이언트(Launcher.exe, Simulator.exe) 패치
    DOWNLOAD_CLIENTDATAING,
    VERSION_CONFIRM,
    LAUNCHER_UPDATEDOWNLOAD,// 런쳐 다운로드,업데이트
    LAUNCHER_UPDATEPATCH,

    DOWNLOAD_OPTIONLIST,    // 멀티옵션파일(MultiOptionFile) 다운로드
    DOWNLOAD_OPTIONLISTING,
    BUNDLE_CHECK,
    BUNDLE_CHECKING,
    BUNDLE_DOWNLOAD,
    BUNDLE_DOWNLOADING,
    BUNDLE_COMPLETE,
    OPTION_CONFIRM,

    LAUNCHER_START,         // 런처실행

    _END
}

public enum LOG_LEVEL
{
    _BEGIN = default,
    LEVEL0,
    LEVEL1,
    LEVEL2,
    LEVEL3,
    LEVEL4,
    LEVEL5,
    _END
}

namespace SOLVOTIX.IO
{
    public delegate int ParseFunc(Byte[] buf, int start_from);
}

public enum RosHandlerType
{
    Publisher,
    Subscriber,
    ServiceProvider
}

/// <summary>
/// Used internally for LCM to ROS translation.
/// </summary>
public enum LcmHandlerType
{
    Publisher,
    Subscriber
}
#if UNITY_STANDALONE_WIN
/// <summary>
/// Used internally for configuring RawSerialStream objects.
/// </summary>
[System.Serializable]
public enum Parity
{
    None,
    Odd,
    Even,
    Mark,
    Space
}
#endif
#if UNITY_STANDALONE_WIN
/// <summary>
/// Used internally for configuring RawSerialStream objects.
/// </summary>
[System.Serializable]
public enum StopBits
{
    None,
    One,
    Two,
    OnePointFive
}
#endif
#if UNITY_STANDALONE_WIN
/// <summary>
/// Used internally for configuring RawSerialStream objects.
/// </summary>
[System.Serializable]
public enum Handshake
{
    None,
    XOnXOff,
    RequestToSend,
    RequestToSendXOnXOff
}
#endif
namespace LCM.LCM
{
    /// <summary>
    /// A provider that can publish and subscribe to LCM messages.
    /// </summary>
    public interface Provider
    {

        /// <summary>
        /// Sends an LCM message on a channel.
        /// </summary>
        void Publish(String channel, byte[] data, int offset, int len);

        /// <summary>
        /// Enables reception of LCM messages on a channel.
        /// </summary>
        void Subscribe(String channel);

        /// <summary>
        /// Disables reception of LCM messages on a channel.
        /// </summary>
        void Unsubscribe(String channel);

        /// <summary>
        /// Closes an LCM provider.
        /// </summary>
        void Close();
    }
}

namespace LCM.LCM
{
    public interface LCMEncodable
    {

        void Encode(LCMDataOutputStream outs);

        void _encodeRecursive(LCMDataOutputStream outs);

        void _decodeRecursive(LCMDataInputStream ins);
    }
}


namespace LCM.LCM
{
    public interface LCMSubscriber
    {
        void MessageReceived(LCM lcm, String channel, LCMDataInputStream ins);
    }
}
namespace uTools
{
    public enum LoopStyle
    {
        Once, Loop, PingPong
    }
    public enum ShakeType
    {
        ePosition, eScale, eRotation
    }
    public enum EaseType
    {
        none,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInCubic,
        easeOutCubic,
        easeInOutCubic,
        easeInQuart,
        easeOutQuart,
        easeInOutQuart,
        easeInQuint,
        easeOutQuint,
        easeInOutQuint,
        easeInSine,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        easeInCirc,
        easeOutCirc,
        easeInOutCirc,
        linear,
        spring,
        easeInBounce,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack,
        easeInElastic,
        easeOutElastic,
        easeInOutElastic,
        punch
    }
    /// <summary>
    /// Which way to go...
    /// </summary>
    public enum Direction
    {
        Reverse = -1, Toggle = 0, Forward = 1
    }
    /// <summary>
    /// The Trigger Types.. pretty much self explanatory.
    /// </summary>
    public enum Trigger
    {
        OnPointerEnter,
        OnPointerDown,
        OnPointerClick,
        OnPointerUp,
        OnPointerExit
    }
    /// <summary>
    /// Required interface for handling all IPointer Events.
    /// </summary>
    public interface IPointHandler :
        UnityEngine.EventSystems.IPointerEnterHandler,
        UnityEngine.EventSystems.IPointerDownHandler,
        UnityEngine.EventSystems.IPointerClickHandler,
        UnityEngine.EventSystems.IPointerUpHandler,
        UnityEngine.EventSystems.IPointerExitHandler
    {
        void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData);
        void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData);
        void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData);
        void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData);
        void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData);
    }
}
namespace WebMsg
{
    public enum RESPONSE_RESULT_TYPE
    {
        SUCCESS = 0,

        DATABASE_ERROR = -1,
        NO_DATA = -2,
        EXISTS_DATA = -3,
        INVALID_PARAMETER = -4,
        SESSION_END = -5,
        NETWORK_ERROR = -6
    }

    public enum WEB_LOGIC_ERROR_TYPE
    {
        SUCCESS = 1,

        OBJECT_MAPPER_ERROR = 11,

        DB_RESULT_IS_ZERO = 21,
        DB_ROLLBACK_ERROR = 22,

        TX_DEADLOCK_RETRY_COUNT_OVER = 23,
        TX_ROLLBACK_CONCURRENCY = 24,
        TX_ROLLBACK_RUNTIME = 25,

        USER_NAME_ALREADY_EXIST = 1011,
        USER_NAME_TOO_SHORT = 1012,
        USER_NAME_TOO_LONG = 1013,
        USER_NAME_INVALID_CONDITION = 1014,

        SIMULATOR_NAME_NOT_EXIST = 1015,

        NATION_CODE_INVALID = 1016,

        ORGANIZATION_IS_EMPTY = 1017,

        RETYPING_PW_NOT_MATCH = 1018,

        MAIL_INVALID_CONDITION = 1019,
        MAIL_ALREADY_EXIST = 1020,
        PW_IS_EMPTY = 1021,
        PW_NOT_ALLOW_EMPTY_SPACE = 1023,
        PW_LENGTH_IS_SHORT = 1024,
        MAIL_NOT_ALLOW_EMPTY = 1025,
        MAIL_NOT_VERIFIED = 1026,
        MAIL_ALREADY_VERIFIED = 1027,
        VERIFY_MAIL_NOT_EXIST = 1028,
        MODIFY_MAIL_NOT_VERIFIED = 1029,
        MODIFY_MAIL_ALREADY_USE = 1030,

        USER_NAME_NOT_EXIST = 1101,
        WRONG_PW = 1102,
        SUBSCRIBE_EXPIRE = 1103,
        LOGIN_MAX_COUNT_IS_ZERO = 1104,
        LOGIN_MAX_COUNT_EXCEED_BY_RECOVER = 1105,
        MAIL_INFO_NOT_MATCH = 1106,

        SESSION_NOT_EXIST = 1201,
        SESSION_DISCONNECT_BY_OTHERS = 1202,
        SESSION_ALREADY_TERMINATED = 1203,

        REQUEST_PW_NOT_EXIST_INFO = 1301
    }
}

public enum KeylokType
{
    Trial,  //Trial
    Basic,  //Basic + No Network
    Full    //Full or Subscribe
}

public enum WindowStyle : int
{
    WS_OVERLAPPED = 0x00_00_00_00,
    WS_POPUP = unchecked((int)0x80_00_00_00),
    WS_CHILD = 0x40_00_00_00,
    WS_MINIMIZE = 0x20_00_00_00,
    WS_VISIBLE = 0x10_00_00_00,
    WS_DISABLED = 0x08_00_00_00,
    WS_CLIPSIBLINGS = 0x04_00_00_00,
    WS_CLIPCHILDREN = 0x02_00_00_00,
    WS_MAXIMIZE = 0x01_00_00_00,
    WS_CAPTION = 0x00_C0_00_00,     /* WS_BORDER | WS_DLGFRAME  */
    WS_BORDER = 0x00_80_00_00,
    WS_DLGFRAME = 0x00_40_00_00,
    WS_VSCROLL = 0x00_20_00_00,
    WS_HSCROLL = 0x00_10_00_00,
    WS_SYSMENU = 0x00_08_00_00,
    WS_THICKFRAME = 0x00_04_00_00,
    WS_GROUP = 0x00_02_00_00,
    WS_TABSTOP = 0x00_01_00_00,
    WS_MINIMIZEBOX = 0x00_02_00_00,
    WS_MAXIMIZEBOX = 0x00_01_00_00,
    WS_TILED = WS_OVERLAPPED,
    WS_ICONIC = WS_MINIMIZE,
    WS_SIZEBOX = WS_THICKFRAME,
    WS_TILEDWINDOW = WS_OVERLAPPEDWINDOW,
    WS_OVERLAPPEDWINDOW = 0x00_CF_00_00, /* WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMAZEBOX | WS_MAXIMIZEBOX */
    WS_POPUPWINDOW = unchecked((int)0x80_88_00_00), /* WS_POPUP | WS_BORDER | WS_SYSMENU */
    WS_CHILDWINDOW = WS_CHILD
}
namespace RosSharp.Urdf
{
    public enum GeometryTypes { Box, Cylinder, Sphere, Mesh }
}
