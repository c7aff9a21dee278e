// Stand-in for the AWS SDK for Unity's S3 client (Amazon.S3, Amazon.S3.Model): callback-style
// ListObjects, ListObjectsV2 and PutObject. A bucket is the folder of Engine.WebRoot named after it;
// an object is a file below it, its key the relative path with '/'. Each call works on a background
// task and hands its result (or its exception) to the callback on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3.Model;
using UnityEngine;

namespace Amazon.S3
{
    public sealed class S3CannedACL
    {
        public static readonly S3CannedACL PublicRead = new S3CannedACL();
    }

    public class AmazonS3Exception : Exception
    {
        public AmazonS3Exception(string message) : base(message) { }
    }

    public interface IAmazonS3
    {
        void ListObjectsAsync(ListObjectsRequest request, AmazonServiceCallback<ListObjectsRequest, ListObjectsResponse> callback);
        void ListObjectsV2Async(ListObjectsV2Request request, AmazonServiceCallback<ListObjectsV2Request, ListObjectsV2Response> callback);
        void PutObjectAsync(PutObjectRequest request, AmazonServiceCallback<PutObjectRequest, PutObjectResponse> callback);
    }

    public class AmazonS3Client : IAmazonS3
    {
        /// <summary>
        /// Credentials and region are ignored here, whereas the SDK's client signs each request
        /// with the credentials and sends it to that region's endpoint.
        /// </summary>
        public AmazonS3Client(AWSCredentials credentials, RegionEndpoint region) { }

        public void ListObjectsAsync(ListObjectsRequest request, AmazonServiceCallback<ListObjectsRequest, ListObjectsResponse> callback) =>
            Run(request, callback, () =>
            {
                var (objects, truncated) = List(request.BucketName, request.Prefix, request.Marker, request.MaxKeys);
                return new ListObjectsResponse { S3Objects = objects, IsTruncated = truncated, NextMarker = truncated ? objects.Last().Key : null };
            });

        public void ListObjectsV2Async(ListObjectsV2Request request, AmazonServiceCallback<ListObjectsV2Request, ListObjectsV2Response> callback) =>
            Run(request, callback, () =>
            {
                var (objects, truncated) = List(request.BucketName, request.Prefix, request.ContinuationToken, request.MaxKeys);
                // The continuation token here is simply the last returned key, whereas S3 returns
                // an opaque token.
                return new ListObjectsV2Response { S3Objects = objects, IsTruncated = truncated, NextContinuationToken = truncated ? objects.Last().Key : null };
            });

        /// <summary>
        /// CannedACL is ignored here, whereas the SDK sends it with the upload and S3 applies that
        /// access control to the object.
        /// </summary>
        public void PutObjectAsync(PutObjectRequest request, AmazonServiceCallback<PutObjectRequest, PutObjectResponse> callback) =>
            Run(request, callback, () =>
            {
                string file = Path.Combine(Bucket(request.BucketName), request.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var input = request.InputStream)   // the SDK closes the stream after the upload
                using (var output = File.Create(file + ".upload")) input.CopyTo(output);
                File.Move(file + ".upload", file, true);   // the object appears whole, as in S3
                return new PutObjectResponse();
            });

        static string Bucket(string name)
        {
            string dir = Engine.WebRoot == null || string.IsNullOrEmpty(name) ? null : Path.Combine(Engine.WebRoot, name);
            if (!Directory.Exists(dir)) throw new AmazonS3Exception("The specified bucket does not exist");
            return dir;
        }

        // Keys after `after` that start with the prefix, in ordinal order, at most maxKeys of them.
        static (List<S3Object>, bool) List(string bucket, string prefix, string after, int maxKeys)
        {
            string dir = Bucket(bucket);
            var keys = Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => (file: f, key: Path.GetRelativePath(dir, f).Replace('\\', '/')))
                .Where(k => k.key.StartsWith(prefix ?? "", StringComparison.Ordinal) && (after == null || string.CompareOrdinal(k.key, after) > 0))
                .OrderBy(k => k.key, StringComparer.Ordinal).Take(maxKeys + 1).ToList();
            var objects = keys.Take(maxKeys).Select(k => new FileInfo(k.file))
                .Zip(keys, (info, k) => new S3Object { Key = k.key, Size = info.Length, LastModified = info.LastWriteTime }).ToList();
            return (objects, keys.Count > maxKeys);
        }

        static void Run<TRequest, TResponse>(TRequest request, AmazonServiceCallback<TRequest, TResponse> callback, Func<TResponse> work) =>
            Task.Run(() =>
            {
                TResponse response = default;
                Exception error = null;
                try { response = work(); }
                catch (Exception e) { error = e; }
                UnityInitializer.Post(() => callback?.Invoke(new AmazonServiceResult<TRequest, TResponse>(request, response, error)));
            });
    }
}

namespace Amazon.S3.Model
{
    public class S3Object
    {
        public string Key { get; set; }
        public long Size { get; set; }
        public DateTime LastModified { get; set; }
    }

    public class ListObjectsRequest
    {
        public string BucketName { get; set; }
        public string Prefix { get; set; }
        public string Marker { get; set; }
        public int MaxKeys { get; set; } = 1000;
    }

    public class ListObjectsResponse
    {
        public List<S3Object> S3Objects { get; set; }
        public bool IsTruncated { get; set; }
        public string NextMarker { get; set; }
    }

    public class ListObjectsV2Request
    {
        public string BucketName { get; set; }
        public string Prefix { get; set; }
        public string ContinuationToken { get; set; }
        public int MaxKeys { get; set; } = 1000;
    }

    public class ListObjectsV2Response
    {
        public List<S3Object> S3Objects { get; set; }
        public bool IsTruncated { get; set; }
        public string NextContinuationToken { get; set; }
    }

    public class PutObjectRequest
    {
        public string BucketName { get; set; }
        public string Key { get; set; }
        public Stream InputStream { get; set; }
        public S3CannedACL CannedACL { get; set; }
    }

    public class PutObjectResponse { }
}
