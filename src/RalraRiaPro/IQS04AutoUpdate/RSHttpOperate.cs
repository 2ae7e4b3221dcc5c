/*
 * Downloads a URL to a file in 1024-byte chunks and reports to the MainWindow passed in.
 * GetFileContentLength first makes a separate request for the length. A length of 0 or less,
 * including any request failure, skips the download and calls ShowTypeTip. After a full copy the
 * window is told to continue: stage 1 finishes the update and stage 0 compares versions.
 */
using System;
using System.IO;
using System.Net;

namespace RalraRia
{
    internal class RSHttpOperate
    {
        /// <summary>
        /// Both limits are in milliseconds, five minutes each, and apply only to the length
        /// request.
        /// </summary>
        const int ReadWriteTimeOut = 300000;
        const int TimeOutWait = 300000;
        #region 下载文件

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url">下载文件地址</param>
        /// <param name="path">下载文件保存文件路径</param>
        public static void DownloadFile(string url, string path,object ob=null)
        {
            MainWindow mainWindow = null;
            if (ob != null)
            {
                mainWindow = (MainWindow)ob;
            }
            double totalDownloadedByte = 0;

            long fileTotalLength = GetFileContentLength(url);
            if (fileTotalLength > 0)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);



                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Stream stream = response.GetResponseStream();

                Stream writeStream = new FileStream(path, FileMode.Create);

                byte[] buff = new byte[1024];
                int size = stream.Read(buff, 0, buff.Length);
                // The count includes the chunk not yet written, so progress runs one chunk ahead;
                // for example, a 2048-byte file reports 50 before the first write and 100 before
                // the second.
                totalDownloadedByte = size;
                while (size > 0)
                {
                    if (mainWindow != null)
                    {
                        // Only the package download reports progress; the version-file download
                        // stays silent until it completes.
                        if (1 == mainWindow.Ftype)
                        {
                            double percent = totalDownloadedByte / fileTotalLength * 100;
                            mainWindow.SetDownloadProgress((int)percent);
                        }
                    }
                    writeStream.Write(buff, 0, size);
                    size = stream.Read(buff, 0, buff.Length);
                    totalDownloadedByte = totalDownloadedByte + size;
                }

                writeStream.Close();
                stream.Close();

                if (mainWindow != null)
                {
                    if (1 == mainWindow.Ftype)
                    {
                        mainWindow.CompleteNow();
                    }
                    else if (0 == mainWindow.Ftype)
                    {
                        mainWindow.showorhide(0);
                    }
                }

            }
            else
            {
                mainWindow.ShowTypeTip();
            }

        }
        #endregion

        #region 得到要下载的文件的长度

        /// <summary>
        /// 得到要下载的文件的长度
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static long GetFileContentLength(string url)
        {
            HttpWebRequest httpWebRequest = null;
            try
            {
                httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Timeout = TimeOutWait;
                httpWebRequest.ReadWriteTimeout = ReadWriteTimeOut;
                WebResponse webResponse = httpWebRequest.GetResponse();
                httpWebRequest.Abort();
                // ContentLength is -1 when the server gives no length, and DownloadFile treats
                // that like a failure.
                return webResponse.ContentLength;
            }
            catch (Exception)
            {
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                }

                return 0;
            }

        }
        #endregion
    }
}
