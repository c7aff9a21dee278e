// S3 access settings the scene gives S3Loader: the bucket, and the Cognito identity pool and region
// whose credentials the bucket's client signs in with. The client is made on first use.
using System;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.S3;

namespace Aws3 { }   // S3Loader imports it; S3ServiceManager stays global for its `using static S3ServiceManager;`

public static class S3ServiceManager
{
    [Serializable]
    public class S3KEY
    {
        public string S3BucketName, IdentityPoolId, Region;
        IAmazonS3 m_Client;

        public IAmazonS3 Client => m_Client ??= new AmazonS3Client(
            new CognitoAWSCredentials(IdentityPoolId, RegionEndpoint.GetBySystemName(Region)), RegionEndpoint.GetBySystemName(Region));
    }
}
