// Stand-in for the update component: a small working replacement that reads the newest version
// from a local file instead of an update server. The file is update.ini in AppPath (or, when
// AppPath is empty, the program's folder), one key=value a line; blank lines and lines starting
// with ';', '#' or '[' are skipped, keys ignore case:
//   Title=NLog            name shown to the user (required)
//   Version=1.2.3.4       newest version, compared with the version of the program that
//                         creates the component (required)
//   Package=setup.exe     file to install, relative to update.ini's folder or absolute (required)
//   DescriptionURL=...    page or file describing the update (optional)
// Download copies the package into the Download folder beside update.ini; Install starts it.
// Events are raised synchronously on the caller's thread.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Upd.Comp
{
    /// <summary>
    /// Moves an update through Mode in a fixed order. SetAction(CheckStatus) reads update.ini into
    /// Status and sets Mode to Download only when the file's Version is greater than the running
    /// assembly's; otherwise it raises OnUpToDate. Download refuses any other Mode, copies the
    /// package in 64 KB blocks with one progress event per block, and sets Mode to Install. Install
    /// needs that Mode and the copied file, starts the expanded command line through the shell, and
    /// sets Mode back to CheckStatus. Most failures are reported through OnError or OnDownloadFail
    /// instead of being thrown, but exceptions other than I/O and access errors during the copy
    /// propagate. Close and CancelDownload share the cancel flag, which the copy loop checks
    /// between blocks.
    /// </summary>
    public enum TAction { CheckStatus, Download, CancelDownload, Install }
    public enum TMode { CheckStatus, Download, Install }
    public enum TPromptInterval { Day, Week, Month, Year }
    public enum TAutoCheckForUpdate { Disable }
    public enum TConfirmation { Always }
    public enum TExecution { SystemRun }
    public enum TNotification { Silent }
    public enum TStyle { FundamentalWin }
    public enum TUpdaterSetting { LocalFile }
    public enum TUpdaterStartup { CheckNothing }
    public enum TUpdateType { Bugfix }

    public class Updater
    {
        public TAutoCheckForUpdate AutoCheckForUpdate { get; set; }
        public string CaptionPrefix { get; set; } = "";
        public TConfirmation Confirmation { get; set; }
        public TExecution Execution { get; set; }
        // %path% is the download folder (ending in a separator), %name% the package's file name;
        // both are replaced in ExecutionCommandLine and ExecutionParameter.
        public string ExecutionCommandLine { get; set; } = "%path%%name%";
        public string ExecutionParameter { get; set; } = "";
        public TNotification Notification { get; set; }
        public int RetryInterval { get; set; }
        public TStyle Style { get; set; }
    }

    public class UpdateSetting
    {
        public TPromptInterval PromptInterval { get; set; }
        public int UserID { get; set; }
    }

    public class UpdateStatus
    {
        public string Title { get; internal set; } = "";
        public string VersionStr { get; internal set; } = "";
        public string DescriptionURL { get; internal set; } = "";
        public string DownloadSizeStr { get; internal set; } = "";
        internal Version Version;
        internal string Package = "";
        internal long Size;
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string errStr) { ErrStr = errStr; }
        public string ErrStr { get; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(long received, long total)
        {
            Received = received;
            Total = total;
            Percent = total == 0 ? 100 : (int)(received * 100 / total);
            Text = AutoUpdate.SizeStr(received) + " of " + AutoUpdate.SizeStr(total);
        }
        public long Received { get; }
        public long Total { get; }
        public int Percent { get; }
        public string Text { get; }
    }

    public class UpdaterEventArgs : EventArgs
    {
        public UpdaterEventArgs(UpdateSetting setting, UpdateStatus status) { Setting = setting; Status = status; }
        public UpdateSetting Setting { get; }
        public UpdateStatus Status { get; }
    }

    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
    public delegate void DownloadProgressEventHandler(object sender, DownloadProgressEventArgs e);
    public delegate void UpdaterEventHandler(object sender, UpdaterEventArgs e);

    public class AutoUpdate : Component, ISupportInitialize
    {
        private bool downloading, cancel;
        // The program's own version: the assembly that creates the component, not the entry
        // assembly, which is missing or a host (a test runner) when the program is not started
        // on its own.
        private readonly Version running;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AutoUpdate(IContainer container)
        {
            container?.Add(this);
            running = Assembly.GetCallingAssembly().GetName().Version;
        }

        // Kept as set; only AppPath, ForceToTerminate and the Updater's Execution* are acted on.
        public bool Active { get; set; }
        public string AppPath { get; set; } = "";
        public bool ForceToTerminate { get; set; }
        public int Interval { get; set; }
        public uint KeyID { get; set; }
        public uint KeyIDEx1 { get; set; }
        public int ProgramID { get; set; }
        public bool SilentMode { get; set; }
        public Updater Updater { get; set; } = new Updater();
        public TUpdaterSetting UpdaterSetting { get; set; }
        public TUpdaterStartup UpdaterStartup { get; set; }
        public TUpdateType UpdateType { get; set; }
        public int UserID { get; set; }

        public UpdateSetting Setting { get; } = new UpdateSetting();
        public UpdateStatus Status { get; private set; } = new UpdateStatus();
        public TMode Mode { get; private set; }

        public event EventHandler OnDownloadAbort, OnDownloadSuccess, OnTerminate;
        public event ErrorEventHandler OnDownloadFail, OnError;
        public event DownloadProgressEventHandler OnDownloadProgress;
        public event UpdaterEventHandler OnInitialize, OnReadyDownload, OnReadyInstall, OnUpToDate;

        private string Folder => string.IsNullOrEmpty(AppPath) ? AppDomain.CurrentDomain.BaseDirectory : AppPath;
        private string DownloadFolder => Path.Combine(Folder, "Download");
        private string Downloaded => Path.Combine(DownloadFolder, Path.GetFileName(Status.Package));
        private UpdaterEventArgs Args => new UpdaterEventArgs(Setting, Status);

        public void BeginInit() { }

        public void EndInit() { OnInitialize?.Invoke(this, Args); }

        public void SetAction(TAction action)
        {
            switch (action)
            {
                case TAction.Download: Download(); break;
                case TAction.CancelDownload: CancelDownload(); break;
                case TAction.Install: Install(); break;
                default: CheckStatus(); break;
            }
        }

        public void Close() { cancel = true; }

        private void CheckStatus()
        {
            Mode = TMode.CheckStatus;
            try { Status = ReadStatus(); }
            catch (Exception ex)
            {
                OnError?.Invoke(this, new ErrorEventArgs(ex.Message));
                return;
            }
            if (Status.Version > running)
            {
                Mode = TMode.Download;
                OnReadyDownload?.Invoke(this, Args);
            }
            else OnUpToDate?.Invoke(this, Args);
        }

        private UpdateStatus ReadStatus()
        {
            var file = Path.Combine(Folder, "update.ini");
            if (!File.Exists(file)) throw new FileNotFoundException("Update file not found: " + file);
            var s = new UpdateStatus();
            string version = null, package = null, title = null;
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#' || line[0] == '[') continue;
                int eq = line.IndexOf('=');
                if (eq <= 0) throw new FormatException("Update file " + file + ": malformed line: " + line);
                var value = line.Substring(eq + 1).Trim();
                switch (line.Substring(0, eq).Trim().ToLowerInvariant())
                {
                    case "title": title = value; break;
                    case "version": version = value; break;
                    case "package": package = value; break;
                    case "descriptionurl": s.DescriptionURL = value; break;
                }
            }
            if (string.IsNullOrEmpty(title) || string.IsNullOrEmpty(version) || string.IsNullOrEmpty(package))
                throw new FormatException("Update file " + file + ": Title, Version and Package are required.");
            if (!Version.TryParse(version, out s.Version))
                throw new FormatException("Update file " + file + ": bad Version: " + version);
            s.Title = title;
            s.VersionStr = version;
            s.Package = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), package);
            if (!File.Exists(s.Package)) throw new FileNotFoundException("Update package not found: " + s.Package);
            s.Size = new FileInfo(s.Package).Length;
            s.DownloadSizeStr = SizeStr(s.Size);
            return s;
        }

        private void Download()
        {
            if (Mode != TMode.Download)
            {
                OnDownloadFail?.Invoke(this, new ErrorEventArgs("No newer version to download; check for updates first."));
                return;
            }
            var target = Downloaded;
            downloading = true;
            cancel = false;
            try
            {
                Directory.CreateDirectory(DownloadFolder);
                using (var src = File.OpenRead(Status.Package))
                using (var dst = File.Create(target))
                {
                    var buf = new byte[65536];
                    long total = src.Length, received = 0;
                    int n;
                    if (total == 0) OnDownloadProgress?.Invoke(this, new DownloadProgressEventArgs(0, 0));
                    while (!cancel && (n = src.Read(buf, 0, buf.Length)) > 0)
                    {
                        dst.Write(buf, 0, n);
                        received += n;
                        OnDownloadProgress?.Invoke(this, new DownloadProgressEventArgs(received, total));
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                downloading = false;
                TryDelete(target);
                OnDownloadFail?.Invoke(this, new ErrorEventArgs(ex.Message));
                return;
            }
            downloading = false;
            if (cancel)
            {
                TryDelete(target);
                OnDownloadAbort?.Invoke(this, EventArgs.Empty);
                return;
            }
            Mode = TMode.Install;
            OnDownloadSuccess?.Invoke(this, EventArgs.Empty);
            OnReadyInstall?.Invoke(this, Args);
        }

        // During a download (from a progress handler) the copy stops and raises the abort.
        private void CancelDownload()
        {
            if (downloading) cancel = true;
            else OnDownloadAbort?.Invoke(this, EventArgs.Empty);
        }

        private void Install()
        {
            if (Mode != TMode.Install || !File.Exists(Downloaded))
            {
                OnError?.Invoke(this, new ErrorEventArgs("No downloaded update to install."));
                return;
            }
            try { Process.Start(new ProcessStartInfo(Expand(Updater.ExecutionCommandLine), Expand(Updater.ExecutionParameter)) { UseShellExecute = true }); }
            catch (Exception ex)
            {
                OnError?.Invoke(this, new ErrorEventArgs("Cannot start the update: " + ex.Message));
                return;
            }
            Mode = TMode.CheckStatus;
            if (ForceToTerminate) OnTerminate?.Invoke(this, EventArgs.Empty);
        }

        private string Expand(string s)
        {
            var path = DownloadFolder + Path.DirectorySeparatorChar;
            return (s ?? "").Replace("%path%", path).Replace("%name%", Path.GetFileName(Downloaded));
        }

        private static void TryDelete(string file)
        {
            try { File.Delete(file); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }

        internal static string SizeStr(long bytes)
        {
            if (bytes < 1024) return bytes + " B";
            if (bytes < 1024 * 1024) return (bytes / 1024.0).ToString("0.0") + " KB";
            return (bytes / (1024.0 * 1024)).ToString("0.0") + " MB";
        }
    }
}
