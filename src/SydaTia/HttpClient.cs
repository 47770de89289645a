/*
 * Downloads a URL through a native request call, either into memory or into a file. Each download
 * method takes its proxy settings from ProxyModel.Instance, wraps its sink (a DownloadData buffer
 * or a FileStream) in a GCHandle, and passes the handle's pointer as userData. The native side
 * calls back with data chunks, and the write callbacks turn that pointer back into the sink and
 * append each chunk. After Request returns, the handle is freed, a nonzero result becomes a
 * network exception carrying the native error text, and the HTTP status decides the result.
 * Exceptions in either download method are logged and rethrown.
 */
using RalbeVikHttpClientWrapper;
using SydaTia.Service;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;

namespace SydaTia
{
    /// <summary>
    /// Growing in-memory sink for one download; chunks are appended in callback order, and null
    /// chunks are ignored.
    /// </summary>
    internal class DownloadData
    {
        private List<byte> data = new List<byte>();
        public void AddData(byte[] chunk)
        {
            if (chunk == null)
            {
                return;
            }

            data.AddRange(chunk);
        }

        public byte[] GetData()
        {
            // Copies the bytes into a new array, so later AddData calls do not change an array
            // already returned.
            return data.ToArray();
        }
    }
    internal class RalbeVikWebClient
    {       
        /// <summary>
        /// Returned from both progress callbacks so the transfer continues.
        /// </summary>
        const int CURL_PROGRESSFUNC_CONTINUE = 0x10000001;

        /// <summary>
        /// Held in a static field so the delegate stays reachable for the garbage collector while
        /// native code holds its function pointer.
        /// </summary>
        private static UnsafeNativeMethods.HttpWriteCallback DownloadWriteCallback = HttpDownloadWriteBuffer;

        private static uint HttpDownloadWriteBuffer(IntPtr data, uint size, uint memb, IntPtr userData)
        {
            // The chunk is size * memb bytes; returning that full count reports the whole chunk as
            // consumed, while the file callback returns 0 to stop the transfer.
            uint length = size * memb;
            byte[] buffer = new byte[length];
            Marshal.Copy(data, buffer, 0, (int)(length));
            // userData is the pointer made by GCHandle.ToIntPtr, so casting it back yields the
            // handle, and its Target is the DownloadData the caller allocated.
            GCHandle handle = (GCHandle)userData;
            DownloadData downloadData = (DownloadData)handle.Target;
            downloadData.AddData(buffer);

            return length;
        }

        private static int XferInfoCallback(IntPtr clientp, Int64 dltotal, Int64 dlnow, Int64 ultotal, Int64 ulnow)
        {
            string message;
            // With a total of 0, no percentage is computed, which avoids dividing by zero.
            if (dltotal != 0)
            {
                if (dlnow < dltotal)
                {
                    // Example: dlnow 250 and dltotal 1000 give 25%; integer division truncates, so
                    // 999 of 1000 shows 99%.
                    message = string.Format("downloading..., now = {0}, total = {1}, percent = {2}%", dlnow, dltotal, dlnow * 100 / dltotal);
                }
                else
                {
                    message = "download complete.";
                }
            }
            else
            {
                message = string.Format("downloading..., now = {0}, total = {1}", dlnow, dltotal);
            }
            
            NativeMethods.OutputDebugStringW(message);

            return CURL_PROGRESSFUNC_CONTINUE;
        }
        /// <summary>
        /// Returns the body on HTTP 200 and throws a proxy exception on 407. Any other status falls
        /// through to the final return null.
        /// </summary>
        internal static byte[] DownloadData(string address)
        {
            try
            {
                DownloadData downloadData = new DownloadData();

                // The handle keeps downloadData reachable and lets the write callback find it from
                // a plain pointer. It has to stay allocated until Request returns, so Free comes
                // after the call.
                GCHandle handle = GCHandle.Alloc(downloadData);

                int responseCode = 0;
                bool isUseSystemProxy = true;
                string proxyAddress = null;
                int proxyPort = 0;
                // If there is no ProxyModel instance, or the setting type matches none of the
                // three cases, the defaults stay: system proxy and no explicit address.
                if (ProxyModel.Instance != null)
                {
                    if (ProxyModel.Instance.ProxySettingType == (int)ProxyType.NoProxy)
                    {
                        isUseSystemProxy = false;
                    }
                    else if (ProxyModel.Instance.ProxySettingType == (int)ProxyType.AutoDetect)
                    {
                        isUseSystemProxy = true;
                    }
                    else if (ProxyModel.Instance.ProxySettingType == (int)ProxyType.Manual)
                    {
                        isUseSystemProxy = false;
                        proxyAddress = ProxyModel.Instance.ProxyAddress;
                        if (!string.IsNullOrEmpty(ProxyModel.Instance.ProxyPort))
                        {
                            // A port that fails to parse leaves proxyPort at 0, because TryParse
                            // sets its out value to 0 on failure.
                            int.TryParse(ProxyModel.Instance.ProxyPort, out proxyPort);
                        }
                    }
                }
                var ret = UnsafeNativeMethods.Request(address, null, DownloadWriteCallback, GCHandle.ToIntPtr(handle), null, System.IntPtr.Zero, ref responseCode, false, 600, isUseSystemProxy, proxyAddress, proxyPort);
                handle.Free();
                if (ret != 0)
                {
                    //获取错误消息
                    IntPtr errPtr = UnsafeNativeMethods.ErrorCodeToMessage(ret);
                    string errMessage = string.Empty;
                    // A null message pointer leaves the message empty; the exception is still
                    // thrown.
                    if (errPtr != IntPtr.Zero)
                    {
                        errMessage = Marshal.PtrToStringAnsi(errPtr);
                    }
                    NLog.LogManager.GetCurrentClassLogger().Error(errMessage);
                    throw new RalbeVikNetworkException(errMessage);
                }
                if (responseCode == 200)
                {
                    return downloadData.GetData();
                }
                if (responseCode == 407)
                {
                    throw new RalbeVikProxyServerException();
                }
            }
            catch (Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(e);
                throw;
            }
            
            return null;
        }

        /// <summary>
        /// Errors are logged and swallowed so that no exception crosses into native code; a failed
        /// write returns 0, which makes the native library stop the transfer with an error.
        /// </summary>
        private static uint HttpDownloadWriteFile(IntPtr data, uint size, uint memb, IntPtr userData)
        {
            uint length = size * memb;

            try
            {
                byte[] buffer = new byte[length];
                Marshal.Copy(data, buffer, 0, (int)(length));
                GCHandle handle = (GCHandle)userData;
                // The handle target is the FileStream opened by DownloadFile. Each chunk is
                // written at the stream's current position, so chunks land in arrival order.
                FileStream fs = (FileStream)handle.Target;
                if (fs != null)
                {
                    fs.Write(buffer, 0, buffer.Length);
                }
            }
            catch (Exception e)
            {

                LogManager.GetCurrentClassLogger().Error(e);
                return 0;
            }

            return length;
        }

        /// <summary>
        /// Raised with the bytes received so far first, then the expected total.
        /// </summary>
        internal delegate void DownloadProgressChangedEventHandler(Int64 bytesDownloaded, Int64 totalBytes);
        public event DownloadProgressChangedEventHandler DownloadProgressChanged;
        /// <summary>
        /// This is an instance method so it can raise this object's event. Subscriber exceptions
        /// are logged and swallowed, so none escapes into the native caller.
        /// </summary>
        private int DownloadProgressCallback(IntPtr clientp, Int64 dltotal, Int64 dlnow, Int64 ultotal, Int64 ulnow)
        {
            try
            {
                DownloadProgressChanged?.Invoke(dlnow, dltotal);
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
            }

            return CURL_PROGRESSFUNC_CONTINUE;
        }

        /// <summary>
        /// Creates or overwrites fileName before the request starts, so a failed download leaves a
        /// partial or empty file behind. Returns 0 on success (HTTP 200); a native error throws a
        /// network exception, a 407 a proxy exception, and any other status is returned.
        /// </summary>
        internal int DownloadFile(string address, string fileName)
        {
            try
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    // The FileStream reaches HttpDownloadWriteFile through this handle. The using
                    // block disposes the stream only after Request has returned and the handle is
                    // freed.
                    GCHandle handle = GCHandle.Alloc(fs);
                    int responseCode = 0;
                    bool isUseSystemProxy = true;
                    string proxyAddress = null;
                    int proxyPort = 0;
                    if (ProxyModel.Instance != null)
                    {
                        if (ProxyModel.Instance.ProxySettingType == (int)ProxyType.NoProxy)
                        {
                            isUseSystemProxy = false;
                        }
                        else if (ProxyModel.Instance.ProxySettingType == (int)ProxyType.AutoDetect)
                        {
                            isUseSystemProxy = true;
                        }
                        else if (ProxyModel.Instance.ProxySettingType == (int)ProxyType.Manual)
                        {
                            isUseSystemProxy = false;
                            proxyAddress = ProxyModel.Instance.ProxyAddress;
                            if (!string.IsNullOrEmpty(ProxyModel.Instance.ProxyPort))
                            {
                                int.TryParse(ProxyModel.Instance.ProxyPort, out proxyPort);
                            }
                        }
                    }
                    // DownloadProgressCallback is passed only here, so DownloadProgressChanged
                    // subscribers receive progress only for file downloads.
                    var ret = UnsafeNativeMethods.Request(address, null, HttpDownloadWriteFile, GCHandle.ToIntPtr(handle), DownloadProgressCallback, System.IntPtr.Zero, ref responseCode, false, 600, isUseSystemProxy, proxyAddress, proxyPort);
                    handle.Free();
                    if (ret != 0)
                    {
                        //获取错误消息
                        IntPtr errPtr = UnsafeNativeMethods.ErrorCodeToMessage(ret);
                        string errMessage = string.Empty;
                        if (errPtr != IntPtr.Zero)
                        {
                            errMessage = Marshal.PtrToStringAnsi(errPtr);
                        }
                        NLog.LogManager.GetCurrentClassLogger().Error(errMessage);
                        throw new RalbeVikNetworkException(errMessage);
                    }
                    if (responseCode == 407)
                    {
                        throw new RalbeVikProxyServerException();
                    }
                    // ret is always 0 at this point, because any nonzero ret has already thrown
                    // above.
                    return responseCode == 200 ? ret : responseCode;
                }
            }
            catch (Exception e)
            {
                NLog.LogManager.GetCurrentClassLogger().Error(e);
                throw;
            }
        }
    }
}
