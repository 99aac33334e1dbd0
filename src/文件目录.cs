using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;

namespace zenretix
{
    public class 文件目录
    {
        [DllImport("Kernel32.dll", EntryPoint = "CloseHandle", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// 取指定目录列表。文本 arr
        /// </summary>
        /// <param name="path">目录路径。文本 path</param>
        /// <param name="sub_directory">是否包含子目录。逻辑型 sub_directory</param>
        /// <returns></returns>

        public static List<string> 文件_获取目录下的所有文件(string path, bool sub_directory)
        {
            // A missing path gives an empty list rather than an exception. The files of a folder
            // come before the files of its subfolders, in depth-first order.
            List<string> array = new List<string>();
            if (Directory.Exists(path))
            {
                foreach (string item in Directory.GetFiles(path))
                {
                    array.Add(item);
                }
                if (sub_directory)
                {
                    string[] directories = Directory.GetDirectories(path);
                    foreach (string dir in directories)
                    {
                        array.AddRange(文件_获取目录下的所有文件(dir, sub_directory));
                    }
                }
            }
            return array;
        }

        /// <summary>
        /// 取指定目录列表。文本 arr
        /// </summary>
        /// <param name="path">目录路径。文本 path</param>
        /// <param name="searchPattern">查询格式。指定子要查找的文件规范模式，用于客户限定获取文件是否包含子目录。文本 searchPattern</param>
        /// <param name="sub_directory">是否包含子目录。逻辑型 sub_directory</param>
        /// <returns></returns>
        public static List<string> 文件_获取目录下的所有文件(string path, string searchPattern, bool sub_directory)
        {
            List<string> array = new List<string>();
            if (Directory.Exists(path))
            {
                // The pattern filters files at each level only. Subfolders are always descended
                // into whatever their names are.
                string[] files = Directory.GetFiles(path, searchPattern);
                foreach (string item in files)
                {
                    array.Add(item);
                }
                if (sub_directory)
                {
                    string[] directories = Directory.GetDirectories(path);
                    foreach (string dir in directories)
                    {
                        array.AddRange(文件_获取目录下的所有文件(dir, searchPattern, sub_directory));
                    }
                }
            }
            return array;
        }


        /// <summary>
        /// 遍历路径下所有文件
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="sub_directory"></param>
        /// <returns></returns>
        public static List<string> 文件_获取目录下的所有文件2(string path, bool sub_directory)
        {
            List<string> array = new List<string>();
            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path);
                foreach (string item in files)
                {
                    array.Add(item);

                }
                if (sub_directory)
                {
                    string[] directories = Directory.GetDirectories(path);
                    foreach (string dir in directories)
                    {
                        array.AddRange(文件_获取目录下的所有文件2(dir, sub_directory));

                    }
                }
            }
            return array;
        }

        /// <summary>
        /// 文件名批量查询。文本型数组 df
        /// </summary>
        /// <param name="path">查询目录。文本 path</param>
        /// <param name="searchPattern">查询格式。指定子要查找的文件规范模式，用于客户限定获取文件是否包含子目录。文本 searchPattern</param>
        /// <returns></returns>
        public static string[] 文件_文件搜索(string path, string searchPattern)
        {
            // Only the given folder is searched, not its subfolders. A missing folder throws.
            return Directory.GetFiles(path, searchPattern);
        }

        /// <summary>
        /// 文件是否存在。逻辑型
        /// </summary>
        /// <param name="path">路径。文本 path</param>
        /// <returns></returns>
        public static bool 文件_文件是否存在(string path)
        {
            if (File.Exists(path))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// 运行文件。逻辑型
        /// </summary>
        /// <param name="Path">运行目录。文本 path</param>
        /// <returns></returns>
        public static bool 文件_运行(string Path)
        {
            try
            {
                // Start returns once the process has launched and does not wait for it to exit. On
                // .NET Framework the default UseShellExecute is true, so a document path opens
                // with its associated program.
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    p.StartInfo.FileName = Path;
                    p.Start();
                }
                return true;
            }
            catch (Exception eR)
            {
                // Any launch failure is reported only to the console and turns into false.
                Console.WriteLine(eR.Message);
                return false;
            }

        }

        /// <summary>
        /// 运行带参文件。逻辑型
        /// </summary>
        /// <param name="Path">运行目录。文本 path</param>
        /// <param name="Flag">参数。文本 Flag</param>
        /// <returns></returns>
        public static bool 文件_运行带参数(string Path, string Flag)
        {
            try
            {
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    p.StartInfo.FileName = Path;
                    p.StartInfo.Arguments = Flag;
                    p.Start();
                }
                return true;
            }
            catch (Exception eR)
            {
                Console.WriteLine(eR.Message); return false;
            }
        }

        /// <summary>
        /// 关闭句柄。空
        /// </summary>
        /// <param name="hwd">文件句柄。整数型 hwd</param>
        public static void 文件_关闭(IntPtr hwd)
        {
            // The result of CloseHandle is ignored. Closing the same handle twice is not guarded
            // against.
            文件目录.CloseHandle(hwd);
        }

        /// <summary>
        /// 文件移动
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="tarPath"></param>
        /// <param name="name"></param>

        ///理型_文件_移动。空
        ///第1个参数:  目录。文本 dirPath
        ///第2个参数:  目标路径。文本 tarPath
        ///第3个参数:  文件名。文本 name
        public static void 文件_移动(string dirPath, string tarPath, string name)
        {
            // Create the target folder first, because File.Move does not create missing folders.
            // CreateDirectory also builds every missing parent level.
            if (!Directory.Exists(tarPath))
            {
                Directory.CreateDirectory(tarPath);
            }
            // If the source file is missing, nothing happens and nothing is thrown. Callers cannot
            // tell a skipped move from a completed one.
            if (File.Exists(dirPath + @"\" + name))
            {
                // File.Move throws when the destination already exists, so any file of the same
                // name in the target folder is removed first. That removal happens before the move
                // is tried. If the move then fails, the old target file is already gone.
                if (File.Exists(tarPath + @"\" + name))
                {
                    File.Delete(tarPath + @"\" + name);
                }
                try
                {
                    File.Move(dirPath + @"\" + name, tarPath + @"\" + name);
                }
                catch (Exception)
                {

                    throw;
                }
            }

        }

        /// <summary>
        /// 理型_文件_复制。空
        ///第1个参数:  目录。文本 dirPath
        ///第2个参数:  目标路径。文本 tarPath
        ///第3个参数:    文件名。文本 name
        /// </summary>
        /// <param name="dirPath"></param>
        /// <param name="tarPath"></param>
        /// <param name="name"></param>
        public static void 文件_复制(string dirPath, string tarPath, string name)
        {
            // found turns true only if the folder holds at least one entry and the named file exists.
            // An empty folder counts as "not found" even though the check itself does not depend
            // on the entries.
            bool found = false;
            string[] files = Directory.GetFileSystemEntries(dirPath);
            foreach (string item in files)
            {
                if (File.Exists(dirPath + @"\" + name))
                {
                    found = true;
                }
            }
            if (!found)
            {
                Console.WriteLine("目标文件 " + name + " 不存在");
                return;
            }
            // File.Copy is called without overwrite, so it throws if the target file already
            // exists. It also throws if the target folder does not exist.
            File.Copy(dirPath + @"\" + name, tarPath + @"\" + name);
        }

        /// <summary>
        /// 文件_删除。空
        /// </summary>
        /// <param name="filepath">目录文件名。文本 filepath</param>
        public void 文件_删除(string filepath)
        {
            DirectoryInfo directory = new DirectoryInfo(filepath);
            FileSystemInfo[] infos = directory.GetFileSystemInfos();
            foreach (FileSystemInfo item in infos)
            {
                if (item is DirectoryInfo)
                {
                    DirectoryInfo childDirectory = new DirectoryInfo(item.FullName);
                    childDirectory.Delete(true);
                }
                else
                {
                    File.Delete(item.FullName);
                }
            }
        }

        /// <summary>
        /// 指定文件读入。文本 strText
        /// </summary>
        /// <param name="path">文件路径。文本 Path</param>
        /// <returns></returns>
        public static string 文件_文件读入(string path)
        {
            string Path = path;
            // The path must not be empty, because Substring throws before the try block is
            // reached. A leading backslash means the path is relative to the application folder,
            // so "\cfg.txt" is appended to BaseDirectory.
            if (path.Substring(0, 1) == @"\")
            {
                Path = AppDomain.CurrentDomain.BaseDirectory + path;
            }

            string str = "";

            try
            {
                // A missing file returns an empty string. A read error is passed on to the caller.
                if (File.Exists(Path))
                {
                    // The encoding is picked per file by FileEncoding.EncodingType.GetType rather
                    // than fixed.
                    str = File.ReadAllText(Path, FileEncoding.EncodingType.GetType(Path));
                }
            }
            catch (Exception)
            {

                throw;
            }
            return str;
        }

        /// <summary>
        /// 指定文件写出。空
        /// </summary>
        /// <param name="str">写出文本。文本 str</param>
        /// <param name="path">文件路径。文本 Path</param>
        public static void 文件_文件写出(string str, string path, Encoding encoding)
        {
            string Path = path;
            if (path.Substring(0, 1) == @"\")
            {
                Path = AppDomain.CurrentDomain.BaseDirectory + path;
            }
            try
            {
                // FileMode.Create truncates an existing file or creates a new one. The parent
                // folder must already exist. Any failure is passed on to the caller, and the file
                // is closed either way.
                // The writer uses the caller's encoding. Whether a byte order mark is written
                // depends on that Encoding instance.
                using (FileStream aFile = new FileStream(Path, FileMode.Create))
                using (StreamWriter sw = new StreamWriter(aFile, encoding))
                {
                    sw.Write(str);
                    sw.Flush();
                    sw.Close();
                    aFile.Close();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// 创建多级目录。空
        /// </summary>
        /// <param name="path">目录路径。文本 path</param>
        public static void 目录_创建目录(string path)
        {
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// 理型_目录_取子目录名。空
        /// </summary>
        /// <param name="path">目录路径。文本 path</param>
        /// <param name="GB目录列表">目录列表。文本 GB目录列表</param>
        /// <param name="gb包含路径">取目录时,是否包含路径。逻辑型 gb包含路径</param>
        public static void 目录_获取下所有子目录名(string path, bool gb包含路径, ref string GB目录列表)
        {
            DirectoryInfo directoryPath = new DirectoryInfo(path);
            foreach (DirectoryInfo NextFolder in directoryPath.GetDirectories())
            {
                if (gb包含路径)
                {
                    // Entries are appended to whatever GB目录列表 already holds, in depth-first order:
                    // each folder comes before its own subfolders. Every name ends with "\r\n".
                    GB目录列表 = GB目录列表 + NextFolder.FullName + "\r\n";
                }
                else
                {
                    GB目录列表 = GB目录列表 + NextFolder.Name + "\r\n";
                }
                // The recursion has no depth limit and runs for every subfolder at every level.
                目录_获取下所有子目录名(NextFolder.FullName, gb包含路径, ref GB目录列表);
            }
        }

        /// <summary>
        /// 理型_文件_取文件组
        /// </summary>
        /// <param name="path">目录路径</param>
        /// <returns></returns>
        public static DirectoryInfo[] 目录_取目录组(string path)
        {
            DirectoryInfo TheFolder = new DirectoryInfo(path);
            return TheFolder.GetDirectories();
        }

        /// <summary>
        /// 目录_获取子目录。返回子目录字符串，以换行分割
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns></returns>
        public static string 目录_获取子目录(string path)
        {
            string str = "";
            // Only the immediate subfolders are listed, as full paths, each followed by "\r\n". An
            // empty folder gives an empty string.
            string[] directories = Directory.GetDirectories(path);
            foreach (string item in directories)
            {
                str = str + item + "\r\n";
            }
            return str;
        }

        /// <summary>
        /// 取运行目录。文本
        /// </summary>
        /// <returns>返回</returns>
        public static string 目录_取运行目录()
        {
            // BaseDirectory is the folder the application started from, not the current working
            // directory.
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
