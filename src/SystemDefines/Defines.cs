/*
 * Gathers constants and enums shared across the simulator: scene names, sensor, network and
 * obstacle types, stored-setting keys with their defaults, camera positions, UI colors, console
 * color tags, quality defaults and alarm texts. Nothing here runs on its own; the values matter
 * only where other code reads them. The static string, int, bool, Vector3 and Color fields, unlike
 * the const ones, can be reassigned at runtime by any code.
 */
using UnityEngine;

namespace SystemDefines
{
    public class Defines
    {
        #region Scene
        public static class Scene
        {
            public const string LAUNCHER = "ERP42_Launcher";
            public const string TITLE = "ERP42_Title";
            public const string LOBBY = "ERP42_Lobby";
            public const string SIMULATOR = "ERP42_Simulator";
        }

        #endregion

        #region Sensor
        #region Camera
        /// <summary>
        /// Camera 센서 영상 타입
        /// </summary>
        public enum CameraSensorType
        {
            None,
            RGB,
            Segmentation,
            Instance,
            /// <summary>
            /// MAX equals the number of members before it, 4 here, so it works as a count of the
            /// camera types including None.
            /// </summary>
            MAX
        }

        /// <summary>
        /// 카메라 센서 위치 타입
        /// </summary>
        public enum CamDirection
        {
            Front,
            Left,
            Right,
            Rear,
            Top,
            /// <summary>
            /// MAX is 5, one past Top, the count of real directions.
            /// </summary>
            MAX
        }
        #endregion

        #region Lidar
        /// <summary>
        /// 라이다 센서 타입
        /// </summary>
        public enum LidarSensorType
        {
            None,
            VLD16,
            HDL32,
            Hi_Res16,
            SVLD,
            /// <summary>
            /// MAX is 5, the count of members before it including None.
            /// </summary>
            MAX
        }

        /// <summary>
        /// Members take the values 0 to 4 by position, not the channel counts their names show; for
        /// example CH32 is 2 and CH128 is 4.
        /// </summary>
        public enum ShaderLidarCH
        {
            CH16A,
            CH16B,
            CH32,
            CH64,
            CH128
        }
        #endregion
        #endregion
        #region Default Data

        /// <summary>
        /// Keys for saved user network settings; they are static fields rather than const, so any
        /// code can overwrite them and every later reader sees the new key.
        /// </summary>
        public static string UserRosIPKey = "UserRosIP";
        public static string UserRosPortKey = "UserRosPort";
        public static string UserRosTopicKey = "UserRosTopic";
        public static string UserRosGuideData = "UserRosMessageGuideData";
        public static string UserRosObjectInformation = "UserRosMessageObjectInformation";
        public static string UserRosTrafficLight = "UserRosMessageTrafficLight";
        public static string UserRosVehicleStatus = "UserRosMessageVehicleStatus";

        public enum NetworkType
        {
            UDP,
            ROS,
            SerialUDP,
            SerialROS,
            MAX
        }

        public enum ROSMessageType
        {
            Solvotix,
            Autoware,
            MAX
        }

        /// <summary>
        /// The port and the baud rate defaults are kept as text, so readers must parse them, for
        /// example "9090" to the number 9090.
        /// </summary>
        public static string DefaultRosIP = "127.0.0.1";
        public static string DefaultRosPort0 = "9090";
        public static string DefaultRosTopic = "/dafault_topic";
        public static string DefaultRosMessage = "solvotix_msgs/ros_test";
        public static string DafaultChannel = "DafaultChannel";
        public static string SerialBaudrate = "19200";
        public static int DefaultDesiredVel = 50;
        public static int DefaultCurrenVel = 0;
        #endregion


        // 기본 카메라 위치 값
        public static Vector3 DefaultMainCamPos = new Vector3(0, 3.4f, -7f);
        /// <summary>
        /// Both positions are in world units: the main camera sits 3.4 up and at z -7 from the
        /// origin, the sensor edit camera 1.5 up and at z 4.
        /// </summary>
        public static Vector3 DefaultSensorEditCamPos = new Vector3(0, 1.5f, 4f);

        public enum ObstacleObjType
        {
            None,
            Vehicle,
            Pedestrian,
            Obstacle,
            EgoVehicle,
            SpawnPoint,
            MAX
        }

        // 라벨 이름
        public static string UI_EGOVEHICLELABEL = "UI/EgoVehicleLabel";
        /// <summary>
        /// Unity colors take channels from 0 to 1, so 254/255 gives about 0.996 red and 161/255
        /// about 0.631 green, with zero blue and full alpha.
        /// </summary>
        public static Color UI_LABELCOLOR = new Color(254f / 255f, 161f / 255f, 0f, 1f);

        // 2019.12.05 : 웨더 메뉴에서 쓰이는 정보들 연결
        public enum WheatherMenuType
        {
            TIME,
            WEATHER
        }
        public enum WeatherType
        {
            SUNNY,
            CLOUDY,
            FOGGY,
            STORM,
            RAINY,
            SNOWY
        }

        /// <summary>
        /// 640 by 480, a 4:3 ratio.
        /// </summary>
        public const float DefaultScreenWidth = 640f;
        public const float DefaultScreenHeight = 480f;

        public enum LogLevel
        {
            INFO,
            WARNING,
            ERROR
        }

        /// <summary>
        /// Unity rich-text tags: a line built as CONSOLE_COLOR_WARNING + text + CONSOLE_COLOR_END
        /// shows yellow; an opening tag without CONSOLE_COLOR_END leaves the color open.
        /// </summary>
        public const string CONSOLE_COLOR_INFO = "<color=#FFFFFF>";
        public const string CONSOLE_COLOR_WARNING = "<color=#FFFF00>";
        public const string CONSOLE_COLOR_ERROR = "<color=#FF0000>";
        public const string CONSOLE_COLOR_END = "</color>";
        public enum VehicleInfoGraphType
        {
            Controller,
            Velocity,
            Acceleration
        }

        public enum VehicleInfoTabType
        {
            Graph,
            Setting,
            DrivingInfo
        }

        public enum SensorObjType
        {
            None,
            Camera,
            Lidar3D,
            Lidar2D,
            GPS,
            IMU,
            /// <summary>
            /// MAX is 6, the count of sensor kinds including None.
            /// </summary>
            MAX
        }

        public enum PauseModeType
        {
            None,
            SpawnObstacle,
            AttachSensor, // 센서 추가
            ScenarioSaveLoad,
            SensorSaveLoad,
            DeleteObstacle,
            NetworkSaveLoad,
            EgoListMove,
            /// <summary>
            /// This enum ends with END instead of MAX; its value is 8, one past EgoListMove.
            /// </summary>
            END
        }

        // 2019.12.18 : Optionmenu 돌아가게 추가
        public enum OptionMenuType
        {
            QUALITY,
            RESOLUTION
        }

        public enum KeylokType
        {
            Trial,
            Basic,
            Full
        }

        #region Quality
        public enum QualitySetting
        {
            TargetFrameRate,
            QualityOption
        }

        public const int DefaultFrameRate = 60;
        public enum QualityOption
        {
            LOW,
            MID,
            HIGH
        }

        /// <summary>
        /// 2 is the position of HIGH in QualityOption, since LOW is 0 and MID is 1.
        /// </summary>
        public const int DefaultQualityOption = 2;

        #endregion
        #region GPS
        public enum GpsSensorType
        {
            None,
            LLH,
            UTM,
            MAX
        }

        public enum GpsStatus
        {
            Error, // 빨간색
            Stable, // 녹색
            Noisy // 노란색
        }
        #endregion
        #region System Alarm
        public const string Alarm_Wheel_Connect = "Wheel Controller Connected";
        public const string Alarm_Wheel_DisConnect = "Wheel Controller Disconnected";
        #endregion
        #region License Alarm

        public const string LICENSE_NOT_DETECTED = "License Not Detected";
        public const string LICENSE_USB_CONNECTION = "Please check your computer's USB connection";
        /// <summary>
        /// The same sentence is written as a literal in WebMessageManager, which does not read this
        /// constant, so the two have to be edited together.
        /// </summary>
        public const string LICENSE_EXCEED = "License Accounts has been exceeded.";
        #endregion
        #region UserScenario Default Data

        public static string RosSettingSubMenuName_1 = "Network Setting";

        public static bool DefaultRosMessageValue = true;

        #endregion

    }
}
