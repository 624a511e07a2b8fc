/*
 * Android implementation of IUtils: it recolours the status bar, closes the app and decides
 * whether the device is rooted or runs a hooking framework. ChangePrimaryColor posts its work to
 * the main thread and gets the window from GetCurrentWindow, which first sets the flags a status
 * bar colour needs. IsRooted runs seven independent checks in a fixed order and stops at the first
 * that reports true. CheckDeviceIsRooted wraps it so that an exception becomes false. No check
 * keeps state between calls.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Dalvik.SystemInterop;
using Java.Lang;
using Java.Lang.Reflect;
using Java.IO;
using Java.Util;
using Plugin.CurrentActivity;
using System;
using Android.Content.PM;
using System.Collections.Generic;
using System.Linq;
using GALTETRO;
using GALTETRO.Global.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(GALTETRO.Droid.UtilsAndroid))]
namespace GALTETRO.Droid
{
    public class UtilsAndroid : IUtils
    {

        /// <summary>
        /// The work is posted to the main thread because window changes must happen on the UI
        /// thread. The surrounding try only covers the posting, so a colorvalue that
        /// Color.ParseColor rejects throws later, inside the posted action.
        /// </summary>
        public void ChangePrimaryColor(string colorvalue, string PageName)
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Window window = GetCurrentWindow();
                    // Both branches take the same steps. On API 23 and up the colour is set
                    // directly. Below that, the LightStatusBar flag is set, and the colour is also
                    // applied only when the SDK is above KitKat (19).
                    if (PageName.IsEquals("L"))
                    {
                        if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                        {
                            window.SetStatusBarColor(Color.ParseColor(colorvalue));
                        }
                        else
                        {
                            window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                            if (Build.VERSION.SdkInt > BuildVersionCodes.Kitkat)
                            {
                                window.SetStatusBarColor(Color.ParseColor(colorvalue));
                            }
                        }
                    }
                    else
                    {
                        if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                        {
                            window.SetStatusBarColor(Color.ParseColor(colorvalue));
                        }
                        else
                        {
                            window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                            if (Build.VERSION.SdkInt > BuildVersionCodes.Kitkat)
                            {
                                window.SetStatusBarColor(Color.ParseColor(colorvalue));
                            }
                        }
                    }
                });
            }
            catch (System.Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
        }

        /// <summary>
        /// Clears TranslucentStatus and adds DrawsSystemBarBackgrounds, the two conditions
        /// SetStatusBarColor needs to take effect. The activity lookup sits outside the try, so a
        /// missing current activity throws to the caller.
        /// </summary>
        public Window GetCurrentWindow()
        {
            Window window = CrossCurrentActivity.Current.Activity.Window;
            try
            {
                window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            }
            catch (System.Exception)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                });
            }
            return window;
        }

        /// <summary>
        /// FinishAffinity finishes the Forms context activity and the activities below it in its
        /// task that share its affinity; a failed cast or call is swallowed and the app stays open.
        /// </summary>
        public void CloseApplication()
        {
            try
            {
                ((Android.App.Activity)Xamarin.Forms.Forms.Context).FinishAffinity();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns IsRooted's result and maps any exception from its unguarded checks, such as the
        /// installed-package scans, to false.
        /// </summary>
        [System.Obsolete]
        public bool CheckDeviceIsRooted()
        {
            try
            {

                return IsRooted();

            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns at the first check that hits, so later checks run only when earlier ones find
        /// nothing; the file checks and CheckRootMethod5 are wrapped so that their failures fall
        /// through to the next check.
        /// </summary>
        [System.Obsolete]
        public bool IsRooted()
        {
            string buildTags = Build.Tags; // returns 'android.os.Build.TAGS'
            // A build signed with test-keys rather than release keys carries that tag; null tags
            // skip this check.
            if (buildTags != null && buildTags.Contains("test-keys"))
            {
                return true;
            }

            try
            {
                if (new File("/system/app/Superuser.apk").Exists())
                {
                    return true;
                }

                if (CheckRootMethod2())
                {
                    return true;
                }


            }
            catch (System.Exception)
            {
            }

            if (CheckRootMethod3())
            {
                return true;
            }

            if (CheckRootMethod4())
            {
                return true;
            }


            try
            {
                if (CheckRootMethod5())
                {
                    return true;
                }

            }
            catch (System.Exception)
            {
            }

            if (CheckRootMethod6())
            {
                return true;
            }

            if (CheckRootMethod7())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true at the first listed su binary or Superuser.apk path that exists on the file
        /// system.
        /// </summary>
        bool CheckRootMethod2()
        {

            string[] paths = { "/system/app/Superuser.apk", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su", "/data/local/bin/su", "/system/sd/xbin/su",
                    "/system/bin/failsafe/su", "/data/local/su", "/su/bin/su"};

            foreach (string path in paths)
            {
                if (new File(path).Exists())
                {
                    return true;
                }
            }
            return false;
        }

        bool CheckRootMethod3()
        {
            Java.Lang.Process process = null;
            try
            {
                // Runs which su by absolute path; any line of output counts as finding su. A
                // failed launch, for example when which is absent, is caught and returns false.
                process = Runtime.GetRuntime().Exec(new string[] { "/system/xbin/which", "su" });
                BufferedReader input = new BufferedReader(new InputStreamReader(process.InputStream));
                if (input.ReadLine() != null)
                {
                    return true;
                }
                return false;
            }
            catch (Throwable)
            {
                return false;
            }
            finally
            {
                // Kills the child process on every path, including the early returns.
                if (process != null)
                {
                    process.Destroy();
                }
            }
        }

        bool CheckRootMethod4()
        {
            // Lists every installed application and returns true on the Xposed installer or
            // Substrate package name; exceptions here propagate to CheckDeviceIsRooted.
            List<ApplicationInfo> appList = CrossCurrentActivity.Current.Activity.PackageManager.GetInstalledApplications(PackageInfoFlags.MetaData).ToList<ApplicationInfo>();

            foreach (ApplicationInfo appInfo in appList)
            {
                if (appInfo.PackageName.Equals("de.robv.android.xposed.installer"))
                {
                    return true;
                }
                if (appInfo.PackageName.Equals("com.saurik.substrate"))
                {
                    return true;
                }
            }
            return false;
        }

        bool CheckRootMethod5()
        {

            try
            {
                // Throwing and catching at once captures the current call stack without leaving
                // the method.
                throw new Java.Lang.Exception("blah");
            }
            catch (Java.Lang.Exception e)
            {
                int zygoteInitCount = 0;

                // Each frame is tested in turn. A second ZygoteInit frame returns true, as does a
                // Substrate invoked frame or an XposedBridge main or handleHookedMethod frame; a
                // single ZygoteInit frame alone gives false.
                foreach (Java.Lang.StackTraceElement stackTraceElement in e.GetStackTrace())
                {
                    if (stackTraceElement.ClassName.Equals("com.android.internal.os.ZygoteInit"))
                    {
                        zygoteInitCount++;
                        if (zygoteInitCount == 2)
                        {
                            return true;
                        }
                    }

                    if (stackTraceElement.ClassName.Equals("com.saurik.substrate.MS$2")
                            && stackTraceElement.MethodName.Equals("invoked"))
                    {
                        return true;
                    }

                    if (stackTraceElement.ClassName.Equals("de.robv.android.xposed.XposedBridge")
                            && stackTraceElement.MethodName.Equals("main"))
                    {
                        return true;
                    }

                    if (stackTraceElement.ClassName.Equals("de.robv.android.xposed.XposedBridge")
                            && stackTraceElement.MethodName.Equals("handleHookedMethod"))
                    {
                        return true;
                    }

                }
            }

            return false;
        }

        [System.Obsolete]
        bool CheckRootMethod6()
        {
            List<ApplicationInfo> packages = CrossCurrentActivity.Current.Activity.PackageManager.GetInstalledApplications(PackageInfoFlags.MetaData).ToList<ApplicationInfo>();

            // Only an installed application whose process name is com.example.hookdetection is
            // examined; with none present the check returns false without reading any dex file.
            foreach (ApplicationInfo packageInfo in packages)
            {
                if (packageInfo.ProcessName.Equals("com.example.hookdetection"))
                {
                    Java.Util.HashSet set = new Java.Util.HashSet();

                    try
                    {
                        // Adds the entries of that application's dex file to the set; an
                        // IOException stops reading and keeps whatever entries were already added.
                        DexFile df = new DexFile(packageInfo.SourceDir);
                        try
                        {
                            IEnumeration df_entries = df.Entries();

                            while (df_entries.HasMoreElements)
                            {
                                Java.Lang.Object classz = df_entries.NextElement();
                                set.Add(classz);
                            }
                        }
                        finally
                        {
                            df.Close();
                        }
                    }
                    catch (IOException)
                    {
                        // failed to read dex, possibly encrypted
                    }

                    foreach (Java.Lang.String className in set.ToArray())
                    {
                        if (className.StartsWith("com.example.hookdetection"))
                        {
                            try
                            {
                                Java.Lang.Class classz = Class.ForName(className.ToString());

                                Method[] methods = classz.GetDeclaredMethods();
                                foreach (Method method in methods)
                                {
                                    // The first native method found returns true; a
                                    // ClassNotFoundException ends the whole check with false.
                                    if (Modifier.IsNative(method.Modifiers))
                                    {
                                        return true;
                                    }
                                }
                            }
                            catch (ClassNotFoundException)
                            {
                                // failed to load class
                                return false;
                            }
                        }
                    }
                }
            }
            return false;
        }


        public bool CheckRootMethod7()
        {
            try
            {
                var libs = new List<string>();

                // /proc/<pid>/maps lists the files mapped into this process, one mapping per line,
                // with the path as the last space-separated field.
                BufferedReader br = new BufferedReader(
                        new FileReader("/proc/" + Android.OS.Process.MyPid() + "/maps"));
                try
                {
                string line;
                while ((line = br.ReadLine()) != null)
                { if (line.EndsWith(".so") || line.EndsWith(".jar"))
                    {
                        // For a line ending in " /system/lib/libc.so", LastIndexOf finds the space
                        // before the path and Substring keeps /system/lib/libc.so.
                        int n = line.LastIndexOf(" ");
                        libs.Add(line.Substring(n + 1));
                    }
                }
                }
                finally
                {
                    br.Close();
                }

                // A mapped path containing com.saurik.substrate or XposedBridge.jar returns true;
                // a read error at any point is caught and gives false.
                foreach (var lib in libs)
                {
                    if (lib.Contains("com.saurik.substrate"))
                    {
                        return true;
                    }

                    if (lib.Contains("XposedBridge.jar"))
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// True when Exec starts the process without throwing; the process is neither waited on nor
        /// read, so its exit status does not affect the result.
        /// </summary>
        private bool CanExecuteCommand(string command)
        {
            try
            {
                Runtime.GetRuntime().Exec(command);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
