/*
 * Converts strings to and from compressed forms with two separate pairs. Zip and UnZip produce and
 * consume a Base64 string holding a single-entry ZIP archive built with SharpZipLib. Zip goes
 * through a temp file under StreamingAssets, and both methods log errors and return an empty
 * string on failure. WriteGzip and ReadGzip use System.IO.Compression on byte arrays and let
 * exceptions propagate. Output of one pair cannot be read by the other.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using UnityEngine;

namespace PelmeLix
{
    /// <summary>
    /// 压缩通用类
    /// </summary>
    public class CompressUtil
    {
        #region ZIP压缩/解压
        public static string Zip(string str)
        {
            string result = "";
            try
            {
                // The archive is written to one fixed temp path; the directory is created on
                // demand and File.Create overwrites the file each call.
                string streamingAssetsPath = Application.streamingAssetsPath + "/CompressUtil/";
                string temp_file = streamingAssetsPath + "Temp";
                if (!Directory.Exists(streamingAssetsPath))
                {
                    Directory.CreateDirectory(streamingAssetsPath);
                }

                byte[] temp_bytes = System.Text.Encoding.UTF8.GetBytes(str);
                //压缩日志中对应的文件名；
                string entryName = "Temp";
                // The file stream is owned by the zip stream and also closed explicitly below.
                FileStream f = File.Create(temp_file);
                using (ZipOutputStream stream = new ZipOutputStream(f))
                {
                    ZipEntry entry = new ZipEntry(entryName);
                    entry.DateTime = DateTime.Now;
                    stream.PutNextEntry(entry);

                    using (MemoryStream ms = new MemoryStream(temp_bytes))
                    {
                        // 读取原文件内容到缓冲区中
                        byte[] buffer = new byte[4096];
                        int sourceBytes;
                        // Copies in 4096-byte chunks; the last pass writes zero bytes when Read
                        // returns 0.
                        do
                        {
                            sourceBytes = ms.Read(buffer, 0, buffer.Length);
                            stream.Write(buffer, 0, sourceBytes);
                        } while (sourceBytes > 0);
                        ms.Close();
                    }
                    // Finish writes the archive's central directory; the file must be closed
                    // before reading it back so every byte is on disk.
                    stream.Finish();
                    stream.Close();
                    f.Close();
                    // The result is the complete ZIP file in Base64, not raw deflate data.
                    result = Convert.ToBase64String(File.ReadAllBytes(temp_file));
                }
            }
            catch (Exception e)
            {
                // Any failure, including IO errors, is logged and leaves result as "".
                Debug.LogError(e);
            }
            return result;
        }

        //解压缩
        public static string UnZip(string str)
        {
            string result = "";
            try
            {
                // Input must be Base64 of a ZIP archive such as Zip produces; invalid Base64 ends
                // in the catch block.
                MemoryStream batchZipStream = new MemoryStream(Convert.FromBase64String(str));
                ZipInputStream zipStream = new ZipInputStream(batchZipStream);

                // Only the first entry is read; an empty archive leaves result as "".
                while (zipStream.GetNextEntry() != null)
                {
                    // Buffer is sized from the entry's declared length and filled by one Read
                    // call.
                    byte[] datas = new byte[zipStream.Length];
                    zipStream.Read(datas, 0, (int)zipStream.Length);
                    result = System.Text.Encoding.UTF8.GetString(datas);
                    break;
                }

                zipStream.Close();
                batchZipStream.Close();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return result;
        }
        #endregion

        #region GZip压缩/解压
        /// <summary>
        /// 解压Gzip, 传入byte返回string
        /// </summary>
        /// <param name="bytes">压缩文件的数据</param>
        /// <returns></returns>
        public static string ReadGzip(byte[] bytes)
        {
            // Exceptions from bad gzip data are not caught here and reach the caller.
            string result = string.Empty;
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                using (var gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {
                    using (var reader = new StreamReader(gzip, System.Text.Encoding.UTF8))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 压缩Gzip, 传入string返回byte
        /// </summary>
        /// <param name="str">需要压缩的数据</param>
        /// <returns></returns>
        public static byte[] WriteGzip(string str)
        {
            // 先转成byte数组
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(str);
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen is true so ms survives gzip.Close, which must run first to flush the
                // gzip trailer into ms before ToArray.
                using (var gzip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                    gzip.Close();
                    return ms.ToArray();
                }
            }
        }
        #endregion
    }
}
