// Stand-in for the RosSharp (ROS#) message types: the Message base class and the ROS messages the handlers use,
// with the fields of their ROS (ROS 1) definitions, serialised to rosbridge JSON by Newtonsoft.Json.
using Newtonsoft.Json;

namespace RosSharp.RosBridgeClient
{
    public abstract class Message
    {
        [JsonIgnore] public abstract string RosMessageName { get; }
    }
}

namespace RosSharp.RosBridgeClient.MessageTypes.Std
{
    public class Time
    {
        public uint secs;
        public uint nsecs;
    }

    public class Header : Message
    {
        public override string RosMessageName => "std_msgs/Header";
        public uint seq;
        public Time stamp = new Time();
        public string frame_id = "";
    }
}

namespace RosSharp.RosBridgeClient.MessageTypes.Sensor
{
    using RosSharp.RosBridgeClient.MessageTypes.Std;

    public class PointField : Message
    {
        public override string RosMessageName => "sensor_msgs/PointField";
        public string name = "";
        public uint offset;
        public byte datatype;
        public uint count;
    }

    public class PointCloud2 : Message
    {
        public override string RosMessageName => "sensor_msgs/PointCloud2";
        public Header header = new Header();
        public uint height;
        public uint width;
        public PointField[] fields = new PointField[0];
        public bool is_bigendian;
        public uint point_step;
        public uint row_step;
        public byte[] data = new byte[0];
        public bool is_dense;
    }

    public class CompressedImage : Message
    {
        public override string RosMessageName => "sensor_msgs/CompressedImage";
        public Header header = new Header();
        public string format = "";
        public byte[] data = new byte[0];
    }
}

namespace RosSharp.RosBridgeClient.MessageTypes.SOLVOTIX
{
    // The project's own GPS message. Its fields are defined in no file here, so none are invented.
    public class SolvotixGPSMessage : Message
    {
        public override string RosMessageName => "SOLVOTIX/SolvotixGPSMessage";
    }
}
