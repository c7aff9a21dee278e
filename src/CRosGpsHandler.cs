/*
 * Specializes CRosHandler for SolvotixGPSMessage and adds nothing beyond the type argument.
 */
using RosSharp.RosBridgeClient;
using RosSharp.RosBridgeClient.MessageTypes.SOLVOTIX;

public class CRosGPSHandler : CRosHandler<SolvotixGPSMessage>
{
}
