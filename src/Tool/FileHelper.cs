using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Globalization;
using System.Linq;
namespace Tool
{
    /// <summary>
    /// Static helpers over System.IO. Most methods check existence first, so a missing file gives
    /// null or a no-op instead of an exception.
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// 判断文件夹是否存在
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <returns></returns>
        public static bool isDirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }
        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool isFileExists(string filePath)
        {
            return File.Exists(filePath);
        }
        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="directoryPath"></param>
        public static void CreateDirectory(string directoryPath)
        {
            Logger.Log(directoryPath, Logger.TARGET_BUILD.RELEASE);
            if (!isDirectoryExists(directoryPath))
            {
                // The path is built one segment at a time and each missing level is created. For
                // example, "/a/b" splits into "", "a" and "b". The leading empty segment sets the
                // prefix to "/", so "/a" and then "/a/b" are created.
                string[] dirArray = directoryPath.Split('/');
                string startPath = string.Empty;
                for (var i = 0; i < dirArray.Length; i++)
                {
                    Debug.Log("dirArray" + i + ":" + dirArray[i]);
                    // Empty segments come from a leading slash or doubled slashes. Only the first
                    // one adds a root "/"; later ones are skipped.
                    if (string.IsNullOrEmpty(dirArray[i]))
                    {
                        if (i == 0)
                        {
                            startPath = "/";
                        }
                        continue;
                    }
                    startPath = string.Format("{0}{1}", startPath, dirArray[i]);
                    Debug.Log("startPath:" + startPath);
                    // A segment containing a colon, such as a drive "C:", is kept as a prefix but
                    // never created.
                    if (!dirArray[i].Contains(":"))
                    {
                        if (!isDirectoryExists(startPath))
                        {
                            Logger.Log(startPath, Logger.TARGET_BUILD.RELEASE);
                            Directory.CreateDirectory(startPath);
                        }
                    }
                    // A separator is appended after every segment, so a trailing slash in the
                    // input adds nothing.
                    startPath = string.Format("{0}{1}", startPath, "/");
                }
            }
        }
        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="bRecreate">是否重新创建</param>
        public static void CreateFile(string filePath, bool bRecreate = false)
        {
            // With bRecreate, an existing file is deleted and replaced by an empty one; otherwise
            // an existing file is left untouched. The stream is closed at once so later File calls
            // can open the file.
            try
            {
                if (bRecreate)
                {
                    if (isFileExists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    File.Create(filePath).Close();
                }
                else
                {
                    if (!isFileExists(filePath))
                    {
                        File.Create(filePath).Close();
                    }
                }
            }
            catch (IOException e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 从Resources里读取文本文件
        /// </summary>
        /// <param name="dirPath">Resources文件夹路径</param>
        /// <param name="subPath">文件名</param>
        /// <returns></returns>
        public static string ReadStreamFromResources(string dirPath, string subPath)
        {
            // Everything from the first dot on is dropped because Resources.Load takes names
            // without extension, so "cfg.txt" becomes "cfg". The disk path below uses the
            // shortened name too.
            if (subPath.Contains("."))
            {
                subPath = subPath.Remove(subPath.IndexOf('.'));
            }

            var filePath = string.Format("{0}/{1}", dirPath, subPath);
            // A file on disk under dirPath takes precedence over the bundled resource. Null is
            // returned when neither exists.
            if (isFileExists(filePath))
            {
                return ReadStream(filePath);
            }
            // Only subPath is passed to Resources.Load; dirPath plays no part here.
            var textAsset = Resources.Load(subPath) as TextAsset;
            if (textAsset != null)
            {
                return textAsset.text;
            }
            return null;
        }

        /// <summary>
        /// 写入信息（会覆盖原来的内容）
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        public static void WriteStream(string filePath, string data)
        {
            if (!isFileExists(filePath))
            {
                CreateFile(filePath);
            }
            // The whole content is replaced. The parent folder must already exist.
            File.WriteAllText(filePath, data);
        }
        /// <summary>
        /// 写入信息（会覆盖原来的内容）
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        public static void WriteStream(string filePath, string data, Encoding encoding)
        {
            if (!isFileExists(filePath))
            {
                CreateFile(filePath);
            }
            File.WriteAllText(filePath, data, encoding);
        }
        /// <summary>
        /// 写入信息
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="line"></param>
        /// <param name="appended">是否是追加</param>
        public static void WriteStream(string filePath, string line, bool appended)
        {
            if (!isFileExists(filePath))
            {
                CreateFile(filePath);
            }
            // The line is appended exactly as given, with no newline added.
            if (appended)
            {
                File.AppendAllText(filePath, line);
            }
            else
            {
                File.WriteAllText(filePath, line);
            }
        }
        /// <summary>
        /// 写入多行数据
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="lines"></param>
        public static void WriteStreamLines(string filePath, string[] lines)
        {
            if (!isFileExists(filePath))
            {
                CreateFile(filePath);
            }
            // WriteAllLines ends every entry, including the last, with a newline.
            File.WriteAllLines(filePath, lines);
        }
        /// <summary>
        /// 从文件中读取
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string ReadStream(string filePath)
        {
            if (!isFileExists(filePath))
            {
                return null;
            }
            // Decoding uses Encoding.Default rather than an explicit encoding, so the result
            // follows the platform default.
            return File.ReadAllText(filePath, Encoding.Default);
        }
        /// <summary>
        /// 返回string[]
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string[] ReadLinesStream(string filePath)
        {
            if (!isFileExists(filePath))
            {
                return null;
            }
            var lines = File.ReadAllLines(filePath, Encoding.Default);

            return lines;
        }
        /// <summary>
        /// 写入字节
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="bytes"></param>
        public static void WriteBytes(string filePath, byte[] bytes)
        {
            if (!isFileExists(filePath))
            {
                CreateFile(filePath);
            }
            File.WriteAllBytes(filePath, bytes);
        }
        /// <summary>
        /// 读取字节
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static byte[] ReadBytes(string filePath)
        {
            if (!isFileExists(filePath))
            {
                return null;
            }
            return File.ReadAllBytes(filePath);
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void RemoveFile(string filePath)
        {
            if (!isFileExists(filePath))
            {
                return;
            }
            File.Delete(filePath);
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="directory"></param>
        public static void RemoveDirectory(string directory)
        {
            if (!isDirectoryExists(directory))
            {
                return;
            }
            // Without recursion, Directory.Delete throws if the folder is not empty.
            Directory.Delete(directory);
        }
        /// <summary>
        /// 清空文件内容
        /// </summary>
        /// <param name="filePath"></param>
        public static void Clear(string filePath)
        {
            if (!isFileExists(filePath))
            {
                return;
            }
            // The file is truncated to zero length but kept.
            File.WriteAllText(filePath, string.Empty);
        }
        public static IEnumerator ReadByWWW(string filePath, Action<string> callback)
        {
            // On Android the streaming assets prefix is swapped for a jar URL into dataPath's
            // "!/assets" before WWW loads it.
#if UNITY_ANDROID
            if (filePath.Contains(Application.streamingAssetsPath))
            {
                filePath = filePath.Replace(Application.streamingAssetsPath, string.Format("{0}{1}{2}", "jar:file://", Application.dataPath, "!/assets"));
            }
#endif
            WWW www = new WWW(filePath);
            yield return www;
            callback(www.text);
        }

        /// <summary>
        /// string unicode编码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string StringToUnicode(string str)
        {
            // Each UTF-16 unit becomes "/u" plus unpadded lowercase hex, so "Ab" gives "/u41/u62".
            // A surrogate pair becomes two entries.
            string result = string.Empty;
            if (!string.IsNullOrEmpty(str))
            {
                for (int i = 0; i < str.Length; i++)
                    result += "/u" + ((int)str[i]).ToString("x");
            }
            return result;
        }

        /// <summary>
        /// string unicode解密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string UnicodeToString(string str)
        {
            string result = string.Empty;
            Debug.Log(str);
            if (!string.IsNullOrEmpty(str))
            {
                // 以 u 分隔字符串，然后将每节转成 Unicode 字符，其中第一个为空字符串
                string[] hexParts = str.Replace("/", string.Empty).Replace("\\", string.Empty).Split('u');
                Debug.Log(hexParts[0]);
                try
                {
                    // For example, "/u41/u62" becomes "u41u62", which splits into "", "41" and
                    // "62" and gives "Ab".
                    for (int i = 1; i < hexParts.Length; i++)
                    {
                        Debug.Log(hexParts[i]);
                        result += (char)int.Parse(hexParts[i], NumberStyles.HexNumber); // 以 16 进制解析每个字符串
                    }
                }
                catch (FormatException ex)
                {
                    // On bad hex the exception message is returned in place of the decoded text.
                    result = ex.Message;
                }
            }

            return result;
        }
        /// <summary>
        /// 检查文件夹是否存在
        /// </summary>
        /// <param name="path">文件夹路径</param>
        public static bool CheckDirExist(string path)
        {
            return Directory.Exists(path);
        }
        /// <summary>
        /// 检查文件是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CheckFileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        ///  创建文件夹
        /// </summary>
        /// <param name="path"></param>
        public static void CreateDic(string path)
        {
            if (!CheckDirExist(path))
            {
                // This is the same segment walk as CreateDirectory. A leading slash leaves an
                // empty prefix that is skipped, then "/" is appended before the next segment.
                string[] dirArray = path.Split('/');
                string startPath = string.Empty;
                for (int i = 0; i < dirArray.Length; i++)
                {
                    startPath = string.Format("{0}{1}", startPath, dirArray[i]);

                    if (!dirArray[i].Contains(":"))
                    {
                        if (!string.IsNullOrEmpty(startPath) && !Directory.Exists(startPath))
                        {
                            Directory.CreateDirectory(startPath);
                        }
                    }
                    startPath = string.Format("{0}{1}", startPath, "/");
                }
            }
        }

        /// <summary>
        /// 创建文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="info"></param>
        public static void CreateFile(string path, string info, bool overWrite = false)
        {
            // A new file, or an existing one with overWrite, ends up holding info plus a newline.
            // Otherwise info is appended as a further line.
            StreamWriter sw = null;
            FileInfo f = new FileInfo(path);
            if (!f.Exists)
            {
                sw = f.CreateText();
            }
            else
            {
                if (overWrite)
                {
                    // The StreamWriter constructor truncates the existing file.
                    sw = new StreamWriter(path);
                    sw.Write(string.Empty);
                }
                else
                {
                    sw = f.AppendText();
                }
            }
            sw.WriteLine(info);
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string LoadFile(string path)
        {
            //使用流的形式读取  
            StreamReader sr = null;
            // Any failure to open, including a missing file, returns null.
            try { sr = File.OpenText(path); }
            catch (Exception) { return null; }
            string line;
            var info = new StringBuilder();
            // Lines are joined with no separator, so "a\nb" reads back as "ab".
            while ((line = sr.ReadLine()) != null)
            {
                info.Append(line);
            }
            sr.Close();
            sr.Dispose();
            return info.ToString();
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="path"></param>
        public static void DeleteFile(string path)
        {
            // File.Delete does nothing for a missing file but throws if its folder is missing.
            File.Delete(path);
        }

        /// <summary>
        /// The copy is made once. If savePath exists, it is read back whole. Otherwise the resource
        /// text is written out as it is and returned unchanged.
        /// </summary>
        public static string CopyFromResourcesToFile(string savePath, string resPath, string suffix = ".txt")
        {
            if (FileHelper.isFileExists(savePath))
            {
                Debug.Log(savePath);
                return File.ReadAllText(savePath);
            }
            //读取信息
            TextAsset info = Resources.Load(resPath) as TextAsset;

            WriteStream(savePath, info.text);
            return info.text;
        }
    }
}
