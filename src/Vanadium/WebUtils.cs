/*
 * Builds UnityWebRequests for JSON calls, multipart file uploads and image downloads, and reads
 * results back out. Each builder attaches a DownloadHandlerBuffer, so the response body is kept in
 * memory. The caller sends the request, and for images passes the finished request to
 * ExtractTexture. Get reads decoded JSON without throwing on a null object or an absent key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Vanadium
{
    public static class WebUtils
    {
        public static object Get(Dictionary<string, object> json, string key, object defaultValue = null)
        {
            object value;
            if(json == null || !json.TryGetValue(key, out value))
            {
                return defaultValue;
            }

            // A key that is present with a null value returns null here, not defaultValue.
            return value;
        }

        public static UnityWebRequest JsonGet(string url)
        {
            UnityWebRequest request = new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        public static UnityWebRequest JsonPost(string url, string body)
        {
            UnityWebRequest request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(body)));
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        public static UnityWebRequest BytePost(string url, string fileName, byte[] data, string mimeType)
        {
            // The boundary carries a fresh GUID in "N" form (32 hex digits), so it is unlikely to
            // appear inside the file bytes.
            string boundary = "----Vanadium" + Guid.NewGuid().ToString("N");
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + fileName + "\"\r\nContent-Type: " + mimeType + "\r\n\r\n");
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            // The body is the head, then the raw file bytes, then the closing delimiter, whose
            // trailing "--" marks the last part.
            byte[] body = new byte[head.Length + data.Length + tail.Length];
            head.CopyTo(body, 0);
            data.CopyTo(body, head.Length);
            tail.CopyTo(body, head.Length + data.Length);

            UnityWebRequest request = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(body));
            request.SetRequestHeader("Content-Type", "multipart/form-data; boundary=" + boundary);
            // Atlassian's REST API refuses attachment uploads unless this header is sent to turn
            // off its XSRF check.
            request.SetRequestHeader("X-Atlassian-Token", "no-check");
            return request;
        }

        public static UnityWebRequest GetTexture(string url)
        {
            return new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null);
        }

        public static Texture2D ExtractTexture(UnityWebRequest request)
        {
            // When the request has an error, this 1x1 texture is returned unchanged, so callers
            // always get a texture rather than null.
            Texture2D texture = new Texture2D(1, 1);
            if(request.error == null)
            {
                texture.LoadImage(request.downloadHandler.data);
            }

            return texture;
        }
    }
}
