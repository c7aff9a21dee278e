/*
 * Specializes CRosHandler for PointCloud2 point clouds and adds nothing beyond the type argument.
 */
using RosSharp.RosBridgeClient;
using RosSharp.RosBridgeClient.MessageTypes.Sensor;

public class CRosLidar3DHandler : CRosHandler<PointCloud2>
{
}
