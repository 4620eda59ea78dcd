// Stands in for the AWS SDK for Unity's S3 client as the game calls it. The server can't be had: an
// uploaded object is stored as the file S3/<bucket>/<key> under Application.persistentDataPath, and
// the callback gets the request with the exception, if any.
using System;
using System.IO;
using UnityEngine;
using Amazon.Runtime;
using Amazon.S3.Model;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint APNortheast2 = new RegionEndpoint("ap-northeast-2");
        public string SystemName;
        RegionEndpoint(string systemName) { SystemName = systemName; }
        public static RegionEndpoint GetBySystemName(string systemName) { return new RegionEndpoint(systemName); }
    }

    public static class AWSConfigs
    {
        public enum HttpClientOption { UnityWebRequest }
        public static HttpClientOption HttpClient;
    }

    public static class UnityInitializer
    {
        public static void AttachToGameObject(GameObject gameObject) { }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials { }

    public class BasicAWSCredentials : AWSCredentials
    {
        public BasicAWSCredentials(string accessKey, string secretKey) { }
    }

    public class AmazonServiceResult<TRequest, TResponse>
    {
        public TRequest Request;
        public TResponse Response;
        public Exception Exception;
    }
}

namespace Amazon.S3
{
    public class S3CannedACL
    {
        public static readonly S3CannedACL Private = new S3CannedACL();
    }

    public interface IAmazonS3
    {
        void PutObjectAsync(PutObjectRequest request, Action<AmazonServiceResult<PutObjectRequest, PutObjectResponse>> callback);
    }

    public class AmazonS3Client : IAmazonS3
    {
        public AmazonS3Client(string accessKey, string secretKey, string sessionToken, RegionEndpoint region) { }

        public void PutObjectAsync(PutObjectRequest request, Action<AmazonServiceResult<PutObjectRequest, PutObjectResponse>> callback)
        {
            AmazonServiceResult<PutObjectRequest, PutObjectResponse> result = new AmazonServiceResult<PutObjectRequest, PutObjectResponse> { Request = request };
            try
            {
                string path = Path.Combine(Application.persistentDataPath, "S3", request.BucketName, request.Key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (Stream input = request.InputStream)
                using (FileStream file = File.Create(path))
                    input.CopyTo(file);
                result.Response = new PutObjectResponse();
            }
            catch (Exception e)
            {
                result.Exception = e;
            }
            callback(result);
        }
    }
}

namespace Amazon.S3.Model
{
    public class PutObjectRequest
    {
        public string BucketName, Key;
        public Stream InputStream;
        public S3CannedACL CannedACL;
    }

    public class PutObjectResponse { }
}
