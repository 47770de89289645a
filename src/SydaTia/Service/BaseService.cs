/*
 * Wraps an HttpClient for calls to one endpoint whose JSON replies are deserialized into the
 * result type. The constructor resolves the endpoint against the configured server address and,
 * when proxy settings are switched on, routes the client through a proxy with credentials. The
 * client then serves every request for the instance's life and is released by Dispose. PostData
 * and UploadFile turn an object's top-level JSON properties into multipart form fields, and
 * GetData turns its public properties into a query string. Download instead streams any URL into a
 * caller's stream with percent progress.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SydaTia.Service
{
    /// <summary>
    /// Base for web calls that read a JSON reply into T. The constructor throws
    /// RalbeVikNetworkException when there is no connection, so an instance only exists once a
    /// connectivity check has passed.
    /// </summary>
    public class BaseService<T> : IDisposable
        where T : SydaTia.Models.Response.SimpleResult
    {
        /// <summary>
        /// Created once in the constructor and shared by every request method, so proxy settings
        /// are fixed when the instance is built.
        /// </summary>
        protected HttpClient httpClient;
        public const string SuccessResult = "success";
        protected Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Endpoint used by PostData, GetData and UploadFile; Download takes its own URL instead.
        /// </summary>
        protected string Url;

        /// <summary>
        /// Private, so every instance goes through the constructor that checks connectivity and
        /// sets Url and httpClient.
        /// </summary>
        private BaseService() { }

        public BaseService(string url)
        {
            if (!InternetCheck.IsConnectInternet())
            {
                throw new RalbeVikNetworkException();
            }

            // Relative paths are joined to the configured server address, e.g. "user/login"
            // becomes "{ServerUrl}/user/login". "https" addresses also pass this test unchanged.
            if (!url.StartsWith("http"))
            {
                url = string.Format("{0}/{1}", Properties.Settings.Default.ServerUrl, url);
            }

            this.Url = url;

            // The proxy is used only when the shared settings exist, are switched on and carry an
            // address; otherwise a plain client is built.
            if (SydaTia.Models.ProxyModel.Instance != null && (SydaTia.Models.ProxyModel.Instance.UseProxy) && !string.IsNullOrEmpty(SydaTia.Models.ProxyModel.Instance.UrlAddress))
            {
                int port = 0;

                // An empty or unparsable port leaves port at 0, since TryParse writes 0 on
                // failure.
                if (!string.IsNullOrEmpty(SydaTia.Models.ProxyModel.Instance.UrlPort))
                {
                    int.TryParse(SydaTia.Models.ProxyModel.Instance.UrlPort, out port);
                }

                var proxy = new WebProxy(SydaTia.Models.ProxyModel.Instance.UrlAddress, port)
                {
                    Credentials = new NetworkCredential(SydaTia.Models.ProxyModel.Instance.UserName, SydaTia.Models.ProxyModel.Instance.Password),
                };
                // The handler is handed to the client, so disposing the client in Dispose also
                // disposes the handler.
                var httpClientHandler = new HttpClientHandler
                {
                    Proxy = proxy,
                };
                httpClient = new HttpClient(httpClientHandler);

            }
            else
            {
                httpClient = new HttpClient();
            }
        }
        /// <summary>
        /// Errors are logged and rethrown, so the caller sees them when it awaits the returned task.
        /// </summary>
        public async Task Download(string url, IProgress<double> progress, Stream writer, CancellationToken token)
        {
            try
            {
                // ResponseHeadersRead returns once headers arrive, letting the body be read in
                // chunks below rather than buffered whole.
                var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token);
                if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    throw new RalbeVikProxyServerException();
                }
                else if (!response.IsSuccessStatusCode)
                {
                    throw new InvalidOperationException("Download file failed");
                }

                // Without a Content-Length header the total is unknown, so no progress is
                // reported, though the copy still runs.
                var totalLength = response.Content.Headers.ContentLength ?? -1L;
                var reportsProgress = (totalLength != -1L && progress != null);

                using (Stream stream = await response.Content.ReadAsStreamAsync())
                {
                    long totalBytesCopied = 0;

                    var buffer = new byte[4096];

                    int bytesRead;

                    while (true)
                    {
                        // Cancellation is checked before each chunk, so a cancelled token stops
                        // the copy within one 4096-byte read.
                        token.ThrowIfCancellationRequested();

                        bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);

                        if (bytesRead == 0)
                        {
                            break;
                        }

                        // Only the bytesRead bytes of this chunk are written, so stale bytes left
                        // in the buffer from a longer read are never sent.
                        var data = new byte[bytesRead];
                        buffer.ToList().CopyTo(0, data, 0, bytesRead);

                        await writer.WriteAsync(data, 0, bytesRead);

                        totalBytesCopied += bytesRead;

                        if (reportsProgress)
                        {
                            // Progress is a percentage, e.g. 1024 of 4096 bytes copied reports 25.
                            progress.Report((totalBytesCopied * 1d) / (totalLength * 1d) * 100);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error in download:");
                throw;
            }
        }

        public T PostData(object data)
        {
            try
            {
                // Round-tripping through JSON flattens data to its top-level properties; a value
                // that does not serialize to a JSON object makes Parse throw, which the catch
                // turns into RalbeVikNetworkException.
                JObject jObject = JObject.Parse(JsonConvert.SerializeObject(data));

                var postData = new MultipartFormDataContent();

                logger.Info(new { Url = Url, Method = HttpMethod.Post.Method });

                foreach (var kv in jObject)
                {
                    // Skips the type-name metadata that Json.NET can add, so it is not sent as a
                    // form field.
                    if (kv.Key != "$type")
                    {
                        // Nested objects and arrays are sent as their JSON text, since ToString on
                        // a JToken yields JSON.
                        postData.Add(new StringContent(kv.Value.ToString()), kv.Key);
                    }
                }



                // Blocks the calling thread until the reply arrives.
                var response = httpClient.PostAsync(Url, postData).Result;
                if (response == null)
                {
                    throw new ApplicationException("Unknown error");
                }
                else if (response.StatusCode == HttpStatusCode.OK)
                {
                    var responseText = response.Content.ReadAsStringAsync().Result;
                    var result = JsonConvert.DeserializeObject<T>(responseText);

                    logger.Info(responseText);
                    return result;
                }
                else if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    throw new RalbeVikProxyServerException();
                }
                else
                {
                    logger.Error(response);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // Every failure inside the try becomes RalbeVikNetworkException, including the
                // proxy exception thrown just above, so callers never see
                // RalbeVikProxyServerException from this method.
                throw new RalbeVikNetworkException();
            }

            // Reached only for a non-OK status other than proxy authentication, after it has been
            // logged.
            return default(T);
        }

        /// <param name="data">Json Serializable object</param>
        public T GetData(object data)
        {
            try
            {
                // GetSmsSupportedCountryList sends no fields (null).
                string parameters = data == null ? string.Empty : ConvertInstanceToUrlParameters(data);
                // With no fields the query is empty, so the request goes to Url followed by a bare
                // "?".
                var requestUrl = string.Format("{0}?{1}", Url, parameters);
                logger.Info(requestUrl);
                var response = httpClient.GetAsync(requestUrl).Result;
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var responseText = response.Content.ReadAsStringAsync().Result;

                    if (!String.IsNullOrEmpty(responseText))
                    {
                        // The reply can carry a key with a trailing space, "duration ", which is
                        // rewritten to "duration" before deserialization so it is read under that
                        // name.
                        responseText = responseText.Replace("\"duration \":", "\"duration\":");
                    }
                    var result = JsonConvert.DeserializeObject<T>(responseText);

                    logger.Info(responseText);
                    return result;
                }
                else if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                {
                    // As in PostData, the catch below replaces this with RalbeVikNetworkException.
                    throw new RalbeVikProxyServerException();
                }
                else
                {
                    logger.Error("request url:" + requestUrl);
                    logger.Error(response);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw new RalbeVikNetworkException();
            }

            // Returned for any non-OK status other than proxy authentication, after the URL and
            // response are logged.
            return default(T);
        }

        public T UploadFile(string fieldName, Stream uploadFile, object tokenData)
        {
            // Unlike PostData and GetData there is no try here, so serialization and network
            // errors reach the caller as thrown.
            JObject jObject = JObject.Parse(JsonConvert.SerializeObject(tokenData));

            var postData = new MultipartFormDataContent();

            logger.Info(new { Url = Url, Method = HttpMethod.Post.Method });

            foreach (var kv in jObject)
            {
                if (kv.Key != "$type")
                {
                    postData.Add(new StringContent(kv.Value.ToString()), kv.Key);
                }
            }

            var fileStreamContent = new StreamContent(uploadFile);
            fileStreamContent.Headers.Add("Content-Type", "application/octet-stream");
            // The file name is always the field name plus ".png", e.g. "avatar" gives avatar.png,
            // whatever the stream holds.
            fileStreamContent.Headers.Add("Content-Disposition", string.Format("form-data; name=\"{0}\"; filename=\"{1}.png\"", fieldName, fieldName));
            postData.Add(fileStreamContent);

            // A proxy authentication reply is not singled out here; it falls to the else branch
            // and yields default(T).
            var response = httpClient.PostAsync(Url, postData).Result;
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var responseText = response.Content.ReadAsStringAsync().Result;
                var result = JsonConvert.DeserializeObject<T>(responseText);

                logger.Info(responseText);
                return result;
            }
            else
            {
                logger.Error(response);
            }
            return default(T);
        }

        private string ConvertInstanceToUrlParameters(object instance)
        {
            var stringBuilder = new StringBuilder(100);
            // Only public instance properties are read, through reflection, in the order
            // GetProperties returns them.
            foreach (PropertyInfo pi in instance.GetType().GetProperties())
            {
                object value = pi.GetValue(instance, null);
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    // Nulls, empty strings and int.MinValue are left out, so a model can mark an
                    // int field as unset; e.g. UserId=5 with Name=null gives userId=5.
                    if (!(value.GetType() == typeof(int) && (int)value == int.MinValue))
                    {
                        // The first letter is lowercased, e.g. UserId becomes userId. Values are
                        // URL-encoded, so "a&b" is sent as a%26b.
                        string key = pi.Name.Substring(0, 1).ToLower() + pi.Name.Substring(1);
                        stringBuilder.AppendFormat("&{0}={1}", key, Uri.EscapeDataString(value.ToString()));
                    }
                }
            }

            //获取类的属性值
            return stringBuilder.ToString().Trim(new char[] { '&' });
        }

        /// <summary>
        /// Safe to call more than once, since disposing an HttpClient again does nothing further.
        /// </summary>
        public void Dispose()
        {
            if (httpClient != null)
            {
                httpClient.Dispose();
            }
        }
    }
}
