using System;
using zenretix;

namespace example
{
    class Program
    {
        /// <summary>
        /// 列出目录下的所有文件与子目录名，并读入其中每个 .txt 文件的文本
        /// </summary>
        static void Main(string[] args)
        {
            // Passing true also lists files inside subdirectories.
            var files = 文件目录.文件_获取目录下的所有文件(args[0], true);
            foreach (string file in files)
            {
                Console.WriteLine(file);
            }
            string names = "";
            文件目录.目录_获取下所有子目录名(args[0], false, ref names);
            // Write, not WriteLine, because each name already ends with a line break.
            Console.Write(names);
            foreach (string file in files)
            {
                // The comparison ignores case, so ".TXT" files are read as well.
                if (file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine(file + ": " + 文件目录.文件_文件读入(file));
                }
            }
        }
    }
}
