/*
 * Binds the generic CRosHandler to CompressedImage messages and adds no members of its own.
 */
using RosSharp.RosBridgeClient;
using RosSharp.RosBridgeClient.MessageTypes.Sensor;
using UnityEngine;

public class CRosCompImageHandler : CRosHandler<CompressedImage>
{
}
