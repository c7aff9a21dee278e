// Stand-in for the AWS SDK for Unity, core parts: UnityInitializer (runs the SDK's callbacks on the
// main thread, in its Update), AWSConfigs.HttpClient, RegionEndpoint, the callback result types of
// Amazon.Runtime and Cognito credentials. Nothing here touches the network.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Amazon
{
    public class UnityInitializer : MonoBehaviour
    {
        static readonly ConcurrentQueue<Action> s_MainThread = new ConcurrentQueue<Action>();

        public static void AttachToGameObject(GameObject gameObject)
        {
            if (FindObjectOfType<UnityInitializer>() == null) gameObject.AddComponent<UnityInitializer>();
        }

        /// <summary>Queues work for the main thread; it runs in the next Update of the attached initializer.</summary>
        internal static void Post(Action action) => s_MainThread.Enqueue(action);

        void Update()
        {
            while (s_MainThread.TryDequeue(out var action)) action();
        }
    }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWWW, UnityWebRequest }
        public static HttpClientOption HttpClient { get; set; }
    }

    public class RegionEndpoint
    {
        public string SystemName { get; private set; }
        public static RegionEndpoint GetBySystemName(string systemName) => new RegionEndpoint { SystemName = systemName };
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials { }

    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public TRequest Request { get; }
        public TResponse Response { get; }
        public Exception Exception { get; }
        public AmazonServiceResult(TRequest request, TResponse response, Exception exception)
        {
            Request = request; Response = response; Exception = exception;
        }
    }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials : Runtime.AWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { }
    }
}
