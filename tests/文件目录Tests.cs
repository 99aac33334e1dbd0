using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace zenretix.Tests
{
    public class 文件目录Tests : IDisposable
    {
        /// <summary>
        /// These libc imports tie the tests to a Unix-like host.
        /// </summary>
        [DllImport("libc")]
        private static extern int chmod(string path, int mode);

        [DllImport("libc")]
        private static extern int open(string path, int flags);

        /// <summary>
        /// Each test instance gets its own unique temporary directory, so tests running in parallel
        /// do not collide.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "zenretix-" + Guid.NewGuid().ToString("N"));

        public 文件目录Tests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Make(string name, string text = "x")
        {
            string path = Path.Combine(dir, name);
            // Creates intermediate folders so nested names like "sub/b.txt" work.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        private static string WaitFor(string path)
        {
            // Polls up to 200 × 50 ms = 10 s. The length check matters because shell redirection
            // creates the file before echo writes to it. Returns null if the file never appears.
            for (int i = 0; i < 200 && !(File.Exists(path) && File.ReadAllText(path).Length > 0); i++)
            {
                Thread.Sleep(50);
            }
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        [Fact]
        public void 列出文件_全部_一层_按格式()
        {
            string a = Make("a.txt");
            string b = Make(Path.Combine("sub", "b.log"));

            // Top-level files are expected before files from subdirectories.
            Assert.Equal(new[] { a, b }, 文件目录.文件_获取目录下的所有文件(dir, true));
            Assert.Equal(new[] { a }, 文件目录.文件_获取目录下的所有文件(dir, false));
            Assert.Equal(new[] { a, b }, 文件目录.文件_获取目录下的所有文件2(dir, true));
            // "sub" does not match the pattern, yet its files are still found.
            Assert.Equal(new[] { b }, 文件目录.文件_获取目录下的所有文件(dir, "*.log", true));
            // Without recursion nothing matches, since the only .log file sits in "sub".
            Assert.Empty(文件目录.文件_获取目录下的所有文件(dir, "*.log", false));
        }

        [Fact]
        public void 列出文件_缺少的目录为空()
        {
            string missing = Path.Combine(dir, "missing");
            // A missing directory yields an empty result rather than an exception.
            Assert.Empty(文件目录.文件_获取目录下的所有文件(missing, true));
            Assert.Empty(文件目录.文件_获取目录下的所有文件(missing, "*", true));
            Assert.Empty(文件目录.文件_获取目录下的所有文件2(missing, true));
        }

        [Fact]
        public void 文件搜索_只搜本目录()
        {
            string a = Make("a.txt");
            Make("b.log");
            Make(Path.Combine("sub", "c.txt"));

            // Files in "sub" are not searched, even when they match the pattern.
            Assert.Equal(new[] { a }, 文件目录.文件_文件搜索(dir, "*.txt"));
        }

        [Fact]
        public void 文件是否存在()
        {
            Assert.True(文件目录.文件_文件是否存在(Make("a.txt")));
            Assert.False(文件目录.文件_文件是否存在(Path.Combine(dir, "b.txt")));
        }

        [Fact]
        public void 运行_无参与带参()
        {
            string fixedOut = Path.Combine(dir, "fixed.out");
            string argOut = Path.Combine(dir, "arg.out");
            // The script writes $1, or "none", to $2, or to fixedOut when no second argument is
            // given.
            string script = Make("run.sh", "#!/bin/sh\necho ${1:-none} > \"${2:-" + fixedOut + "}\"\n");
            // Octal 755 is 493, which gives rwxr-xr-x so the script can be executed.
            chmod(script, Convert.ToInt32("755", 8));

            Assert.True(文件目录.文件_运行(script));
            // The quotes keep the path together as one argument.
            Assert.True(文件目录.文件_运行带参数(script, "flag \"" + argOut + "\""));
            Assert.Equal("none", WaitFor(fixedOut));
            Assert.Equal("flag", WaitFor(argOut));
            Assert.False(文件目录.文件_运行(Path.Combine(dir, "missing.sh")));
        }

        [Fact]
        public void 关闭句柄()
        {
            // Flags 0 opens read-only. An open descriptor shows up under /proc/self/fd.
            int fd = open(Make("a.txt"), 0);
            Assert.True(File.Exists("/proc/self/fd/" + fd));

            文件目录.文件_关闭(new IntPtr(fd));

            Assert.False(File.Exists("/proc/self/fd/" + fd));
        }

        [Fact]
        public void 移动_到新目录_覆盖同名()
        {
            string src = Path.Combine(dir, "src"), tar = Path.Combine(dir, "new", "tar");
            Make(Path.Combine("src", "a.txt"), "one");
            // The target "new/tar" does not exist yet, so the move has to create it.
            文件目录.文件_移动(src, tar, "a.txt");
            Assert.Equal("one", File.ReadAllText(Path.Combine(tar, "a.txt")));
            Assert.False(File.Exists(Path.Combine(src, "a.txt")));

            Make(Path.Combine("src", "a.txt"), "two");
            // A second move onto an existing file overwrites it.
            文件目录.文件_移动(src, tar, "a.txt");
            Assert.Equal("two", File.ReadAllText(Path.Combine(tar, "a.txt")));
        }

        [Fact]
        public void 复制_文件到达_缺少的不复制()
        {
            string src = Path.Combine(dir, "src"), tar = Path.Combine(dir, "tar");
            Make(Path.Combine("src", "a.txt"), "one");
            Directory.CreateDirectory(tar);

            文件目录.文件_复制(src, tar, "a.txt");
            // A missing source file is skipped without throwing.
            文件目录.文件_复制(src, tar, "b.txt");

            Assert.Equal("one", File.ReadAllText(Path.Combine(src, "a.txt")));
            Assert.Equal(new[] { Path.Combine(tar, "a.txt") }, Directory.GetFiles(tar));
            Assert.Equal("one", File.ReadAllText(Path.Combine(tar, "a.txt")));
        }

        [Fact]
        public void 删除_清空目录()
        {
            Make("a.txt");
            Make(Path.Combine("sub", "deep", "b.txt"));

            // Only the contents are removed; the directory itself stays.
            new 文件目录().文件_删除(dir);

            Assert.True(Directory.Exists(dir));
            Assert.Empty(Directory.GetFileSystemEntries(dir));
        }

        [Fact]
        public void 写出后读入()
        {
            string path = Path.Combine(dir, "a.txt");
            文件目录.文件_文件写出("中文 text", path, new UTF8Encoding(false));

            Assert.Equal("中文 text", 文件目录.文件_文件读入(path));
            // A missing file reads as an empty string.
            Assert.Equal("", 文件目录.文件_文件读入(Path.Combine(dir, "missing.txt")));
            // Writing does not create missing parent directories.
            Assert.Throws<DirectoryNotFoundException>(() => 文件目录.文件_文件写出("x", Path.Combine(dir, "no", "b.txt"), Encoding.UTF8));
        }

        [Fact]
        public void 反斜杠开头的路径在运行目录()
        {
            string name = "zenretix-" + Guid.NewGuid().ToString("N") + ".txt";
            // A leading backslash resolves against the application base directory, not the
            // filesystem root.
            文件目录.文件_文件写出("运行目录", @"\" + name, Encoding.UTF8);
            string inRunFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            try
            {
                Assert.Equal("运行目录", File.ReadAllText(inRunFolder));
                Assert.Equal("运行目录", 文件目录.文件_文件读入(@"\" + name));
            }
            finally
            {
                File.Delete(inRunFolder);
            }
        }

        [Fact]
        public void 编码_标记_无标记UTF8_ANSI()
        {
            byte[] gbk = { 0xD6, 0xD0, 0xCE, 0xC4 };
            var cases = new[]
            {
                Tuple.Create(new byte[] { 0xEF, 0xBB, 0xBF, 0xE4, 0xB8, 0xAD }, Encoding.UTF8, "中"),
                Tuple.Create(new byte[] { 0xFF, 0xFE, 0x2D, 0x4E }, Encoding.Unicode, "中"),
                Tuple.Create(new byte[] { 0xFE, 0xFF, 0x4E, 0x2D }, Encoding.BigEndianUnicode, "中"),
                Tuple.Create(new byte[] { 0xE4, 0xB8, 0xAD, 0x41 }, Encoding.UTF8, "中A"),
                Tuple.Create(gbk, Encoding.Default, (string)null),
            };
            foreach (var c in cases)
            {
                string path = Path.Combine(dir, "e.txt");
                File.WriteAllBytes(path, c.Item1);
                Assert.Equal(c.Item2.CodePage, FileEncoding.EncodingType.GetType(path).CodePage);
                // A null expectation means the text is whatever Encoding.Default reads, which
                // varies by platform.
                Assert.Equal(c.Item3 ?? File.ReadAllText(path, Encoding.Default), 文件目录.文件_文件读入(path));
            }
        }

        [Fact]
        public void 创建多级目录()
        {
            string path = Path.Combine(dir, "a", "b", "c");
            文件目录.目录_创建目录(path);
            Assert.True(Directory.Exists(path));
        }

        [Fact]
        public void 子目录_名称_全路径_目录组_直接子目录()
        {
            string x = Path.Combine(dir, "x"), y = Path.Combine(x, "y"), z = Path.Combine(dir, "z");
            Directory.CreateDirectory(y);
            Directory.CreateDirectory(z);
            // Each name ends with "\r\n", so splitting leaves an empty entry that sorts first.
            Func<string, string[]> lines = s => s.Split(new[] { "\r\n" }, StringSplitOptions.None).OrderBy(l => l).ToArray();

            string names = "";
            文件目录.目录_获取下所有子目录名(dir, false, ref names);
            Assert.Equal(new[] { "", "x", "y", "z" }, lines(names));
            string full = "";
            文件目录.目录_获取下所有子目录名(dir, true, ref full);
            Assert.Equal(new[] { "", x, y, z }, lines(full));
            // Only direct children are returned, so "y" is absent.
            Assert.Equal(new[] { "x", "z" }, 文件目录.目录_取目录组(dir).Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(new[] { "", x, z }, lines(文件目录.目录_获取子目录(dir)));
        }

        [Fact]
        public void 取运行目录()
        {
            Assert.True(File.Exists(Path.Combine(文件目录.目录_取运行目录(), "zenretix.dll")));
        }
    }
}
