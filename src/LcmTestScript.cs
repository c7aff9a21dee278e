/*
 * Loopback test of LCM. One handler publishes timestamp messages on a channel, and a second
 * handler subscribes to the same channel. Every frame one message is sent, a receive is attempted,
 * and the outcome is logged.
 */
using UnityEngine;
using UnityEngine.UI;
using LCM.LCM;

public class LcmTestScript : MonoBehaviour
{
    LcmHandlerConfig lcmHandlerConfig = new LcmHandlerConfig();

    CLcmHandler<solvotix.timestamp> lcmPublisher = new CLcmHandler<solvotix.timestamp>();
    CLcmHandler<solvotix.timestamp> lcmSubscriber = new CLcmHandler<solvotix.timestamp>();

    solvotix.timestamp lcmPublishMessage = new solvotix.timestamp();
    solvotix.timestamp lcmReceivedMessage = new solvotix.timestamp();

    LCMDataInputStream lcmDataStream;

    void Start()
    {
        // Subscribe, Publish 중 필요한 타입에 맞게 Connect, 타겟 채널명 설정
        lcmHandlerConfig.Channel = "UnityTest";
        lcmHandlerConfig.handlerType = LcmHandlerType.Publisher;
        // The same config object is changed and passed again for the subscriber, so both handlers
        // are set up with channel UnityTest.
        lcmPublisher.Connect(lcmHandlerConfig);
        
        lcmHandlerConfig.Channel = "UnityTest";
        lcmHandlerConfig.handlerType = LcmHandlerType.Subscriber;
        lcmSubscriber.Connect(lcmHandlerConfig);
    }
    void Update()
    {
        // Changing month each frame makes each published message distinguishable in the receive
        // log.
        lcmPublishMessage.month += 1;
        lcmPublisher.WriteMessage(lcmPublishMessage);
        // 타겟 채널에 메세지 publish됨.

        if (lcmSubscriber.ReadMessage(ref lcmDataStream))
        {
            // 데이터를 받은 경우
            lcmReceivedMessage = new solvotix.timestamp(lcmDataStream);
            Debug.Log("Received Data: " + lcmReceivedMessage.month);
        }
        else
        {
            // 데이터를 받지 못한 경우
            Debug.Log("Fail to Receive Data");
        }
    }
}
