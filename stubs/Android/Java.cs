/*
 * Stand-in for the Java runtime that Xamarin.Android binds (Java.Lang, Java.Lang.Reflect, Java.IO,
 * Java.Util, Java.Security): only the members that 002 calls. Java objects are plain .NET objects;
 * files, readers and processes do their work on this machine's file system and processes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Java.Lang
{
    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }

    public class Object : Android.Runtime.IJavaObject, IDisposable
    {
        /// <summary>
        /// Handle is always IntPtr.Zero in this stub; on Xamarin.Android a live Java object's
        /// Handle is its JNI reference, which is not zero.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public bool IsDisposed { get; private set; }
        public void Dispose() { Dispose(true); IsDisposed = true; GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public int Length() => value.Length;
        public char CharAt(int index) => value[index];
        public bool StartsWith(string prefix) => value.StartsWith(prefix, StringComparison.Ordinal);
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
        public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => value.GetEnumerator();
        public static implicit operator String(string s) => s == null ? null : new String(s);
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }

        /// <summary>The frames of the point where this was thrown, as Java reports them.</summary>
        public StackTraceElement[] GetStackTrace() =>
            new System.Diagnostics.StackTrace(this, false).GetFrames()
                .Where(f => f.GetMethod() != null)
                .Select(f => new StackTraceElement(f.GetMethod().DeclaringType?.FullName ?? "", f.GetMethod().Name))
                .ToArray();
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }

    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message) { }
    }

    public sealed class StackTraceElement : Object
    {
        public StackTraceElement(string className, string methodName) { ClassName = className; MethodName = methodName; }
        public string ClassName { get; }
        public string MethodName { get; }
    }

    public class Class : Object
    {
        public Type Type { get; set; }
        public static Class ForName(string className) =>
            new Class { Type = Type.GetType(className) ?? throw new ClassNotFoundException(className) };
        public Reflect.Method[] GetDeclaredMethods() =>
            (Type ?? typeof(object)).GetMethods(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static)
                .Select(m => new Reflect.Method(m)).ToArray();
    }

    /// <summary>Runs programs of this machine, as java.lang.Runtime.exec does on the phone.</summary>
    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        public static Runtime GetRuntime() => runtime;
        /// <summary>
        /// The command is split only on the space character here, so tabs and line breaks stay
        /// inside arguments; Java's exec(String) splits on any whitespace.
        /// </summary>
        public Process Exec(string command) => Exec(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));

        public Process Exec(string[] command)
        {
            try
            {
                // Only standard output is redirected in this stub, so the child's standard error
                // goes straight to this console and standard input is not piped; Java's Process
                // gives the parent pipes for all three streams.
                var info = new System.Diagnostics.ProcessStartInfo(command[0]) { RedirectStandardOutput = true, UseShellExecute = false };
                foreach (var arg in command.Skip(1)) info.ArgumentList.Add(arg);
                return new Process(System.Diagnostics.Process.Start(info));
            }
            catch (System.Exception e)
            {
                throw new Java.IO.IOException("Cannot run program \"" + command[0] + "\": " + e.Message);
            }
        }
    }

    public class Process : Object
    {
        readonly System.Diagnostics.Process process;
        internal Process(System.Diagnostics.Process process) { this.process = process; }
        public System.IO.Stream InputStream => process.StandardOutput.BaseStream;
        public void Destroy() { try { if (!process.HasExited) process.Kill(); } catch (System.Exception) { } }
    }
}

namespace Java.Lang.Reflect
{
    public class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo method;
        internal Method(System.Reflection.MethodInfo method) { this.method = method; }
        /// <summary>Only the native flag is known here: extern methods carry it.</summary>
        public int Modifiers => (method.MethodImplementationFlags & System.Reflection.MethodImplAttributes.InternalCall) != 0
            || (method.Attributes & System.Reflection.MethodAttributes.PinvokeImpl) != 0 ? Modifier.Native : 0;
    }

    public static class Modifier
    {
        public const int Native = 0x100;
        public static bool IsNative(int mod) => (mod & Native) != 0;
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        readonly string path;
        public File(string path) { this.path = path; }
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string Path => path;
        public bool Exists() => System.IO.File.Exists(path) || System.IO.Directory.Exists(path);
        public long Length() => System.IO.File.Exists(path) ? new System.IO.FileInfo(path).Length : 0;
    }

    public abstract class Reader : Java.Lang.Object
    {
        internal System.IO.TextReader Text;
        public virtual void Close() => Text?.Dispose();
    }

    public class InputStreamReader : Reader
    {
        public InputStreamReader(System.IO.Stream stream) { Text = new System.IO.StreamReader(stream); }
    }

    public class FileReader : Reader
    {
        public FileReader(string fileName)
        {
            try { Text = new System.IO.StreamReader(fileName); }
            catch (System.Exception e) { throw new FileNotFoundException(fileName + ": " + e.Message); }
        }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader reader) { Text = reader.Text; }
        public string ReadLine() => Text.ReadLine();
    }
}

namespace Java.Util
{
    public interface IEnumeration
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }

    public class ArrayList : Java.Lang.Object, IEnumerable
    {
        internal readonly List<object> Items = new List<object>();
        public ArrayList() { }
        public ArrayList(ICollection items) { foreach (var item in items) Items.Add(item); }
        public int Size() => Items.Count;
        public bool Add(Java.Lang.Object item) { Items.Add(item); return true; }
        public Java.Lang.Object[] ToArray() => Items.Select(Wrap).ToArray();
        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        /// <summary>Values that are not Java objects reach Java as strings or wrapped, as the binding converts them.</summary>
        internal static Java.Lang.Object Wrap(object item) => item switch
        {
            null => null,
            Java.Lang.Object o => o,
            string s => new Java.Lang.String(s),
            _ => new Android.Runtime.JavaObject(item),
        };
    }

    public class HashSet : Java.Lang.Object, IEnumerable
    {
        readonly List<Java.Lang.Object> items = new List<Java.Lang.Object>();
        /// <summary>
        /// Items stay in insertion order here, so ToArray and enumeration list them in the order
        /// they were added; Java's HashSet makes no promise about iteration order.
        /// </summary>
        public bool Add(Java.Lang.Object item) { if (items.Contains(item)) return false; items.Add(item); return true; }
        public int Size() => items.Count;
        public Java.Lang.Object[] ToArray() => items.ToArray();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}

namespace Java.Security
{
    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message) { }
    }
}
