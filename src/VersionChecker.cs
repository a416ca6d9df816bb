/*
 * Checks the app version against a remote version file and, when needed, downloads and applies a
 * data update. Init fetches the remote version; OnLoadRemoteVersion normalises it and calls
 * CompareVersion. If the first two numeric parts are newer remotely, the user is told to update
 * from the store and the app quits. Otherwise, if Utils.CompareVersion says local is older, a zip
 * named after the local version is downloaded and saved. Its entries are extracted into the
 * persistent data path. The new version is written to version.txt and the user is asked to
 * restart. Errors are logged, and failed downloads show an alert.
 */
using System;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;

public class VersionChecker : Singleton<VersionChecker> {
    private string mLocalVersion = string.Empty;
    private string mRemoteVersion = string.Empty;

    /// <summary>
    /// The remote text file holds the latest version string; update archives live under the prefix
    /// below.
    /// </summary>
    private readonly string REMOTE_VERSION_FILE = "https://203.0.113.10/app/version1.txt";
    private readonly string UPDATE_VERSION_PREFIX = "https://203.0.113.10/app/";

    /// <summary>
    /// Stores the local version, clears any previous remote value, and starts an asynchronous fetch
    /// whose result arrives in OnLoadRemoteVersion.
    /// </summary>
    public void Init(string localVersion) {
        try {
            Logger.LogError("localVersion = " + localVersion);
            mLocalVersion = localVersion;

            mRemoteVersion = string.Empty;

            HttpUtil.Get(REMOTE_VERSION_FILE, OnLoadRemoteVersion);
        } catch (Exception e) {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Replaces version.txt in the persistent data path with mLocalVersion as UTF-8 bytes.
    /// </summary>
    private void SaveLocalVersion() {
        string path = Utils.GetPersistentDataPath("version.txt");
        File.Delete(path);

        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(mLocalVersion);
        
        using FileStream fs = File.Create(path);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
    }

    /// <summary>
    /// Null bytes mean the fetch failed, and nothing else happens.
    /// </summary>
    private void OnLoadRemoteVersion(byte[] bytes) {
        if (bytes != null) {
            mRemoteVersion = System.Text.Encoding.UTF8.GetString(bytes);
            // Line breaks become spaces and are then trimmed, so "1.2.3\r\n" becomes "1.2.3".
            mRemoteVersion = mRemoteVersion.Replace('\r', ' ');
            mRemoteVersion = mRemoteVersion.Replace('\n', ' ');
            mRemoteVersion = mRemoteVersion.Trim();
            CompareVersion();

        } else {
            Logger.LogError("Load Remote Version Fail");
        }
    }

    private void CompareVersion() {
        try {
            if (mLocalVersion.Equals(mRemoteVersion)) {
                return;
            } 
            // Only parts 0 and 1 are compared. Local 1.2.5 against remote 1.3.0 sets bigVersion.
            // Local 1.2.5 against remote 1.2.7 leaves it false, so Utils.CompareVersion decides.
            // Fewer than two parts or non-numeric parts throw and are logged by the catch.
            string[] localVer = mLocalVersion.Split('.');
            string[] remoteVer = mRemoteVersion.Split('.');

            bool bigVersion = false;
            for (int i = 0; i < 2; ++i) {
                int localN = int.Parse(localVer[i]);
                int remoteN = int.Parse(remoteVer[i]);

                if (remoteN > localN) {
                    bigVersion = true;
                    break;
                } else {
                    if (localN > remoteN) {
                        break;
                    }
                }
            }

            if (bigVersion) {
                MessageBox.Show("当前版本太低，请及时前往应用商店更新App", () => {
                    Application.Quit();
                }, null);
            } else if (Utils.CompareVersion(mLocalVersion, mRemoteVersion) < 0) {
                MessageBox.Show("应用内数据需要更新，是否更新", () => {
                    // The archive path is keyed by both versions, e.g. remote 1.2.7 and local
                    // 1.2.5 give prefix + "1.2.7/android_1.2.5.zip".
                    string url = UPDATE_VERSION_PREFIX + mRemoteVersion + "/";

                    url += "android_" + mLocalVersion + ".zip";

                    ViewMgr.Ins.ShowTopView<ProgressPanel>(1200f);
                    HttpUtil.Get(url, OnGetUpdateFile);
                }, null);
            }
        } catch (Exception e) {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// Recreates each entry under the persistent data path. Entries with an empty file name only
    /// create directories. Existing files are deleted first, and data is copied in 2048-byte chunks
    /// until the entry's stream returns 0.
    /// </summary>
    private void ExtractZipFile(string path) {
        using (ZipInputStream s = new ZipInputStream(File.OpenRead(path))) {
            ZipEntry entry;

            while ((entry = s.GetNextEntry()) != null) {
                if (!IsInsideDataPath(entry.Name)) {
                    Logger.LogError("skip zip entry = " + entry.Name);
                    continue;
                }
                string directoryName = Path.GetDirectoryName(entry.Name);
                string fileName      = Path.GetFileName(entry.Name);

                if (directoryName.Length > 0) {
                    Directory.CreateDirectory(Utils.GetPersistentDataPath(directoryName));
                }
                if (fileName != String.Empty) {
                    File.Delete(Utils.GetPersistentDataPath(entry.Name));

                    using (FileStream streamWriter = File.Create(Utils.GetPersistentDataPath(entry.Name))) {
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true) {
                            size = s.Read(data, 0, data.Length);
                            if (size > 0) {
                                streamWriter.Write(data, 0, size);
                            } else {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resolves the entry under the data path and requires the result to start with the base path
    /// plus a separator. Names whose ".." segments lead outside that directory return false.
    /// </summary>
    private bool IsInsideDataPath(string name) {
        string basePath = Path.GetFullPath(Utils.GetPersistentDataPath(string.Empty))
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(Utils.GetPersistentDataPath(name));
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Saves the archive, extracts it, then adopts the remote version and persists it. Any
    /// exception sets bytes to null, so the progress panel is still hidden but the restart prompt
    /// is skipped.
    /// </summary>
    private void OnGetUpdateFile(byte[] bytes) {
        try {
            if (bytes != null) {
                string path = Utils.GetPersistentDataPath(mLocalVersion + ".zip");
                Logger.LogError("save path = " + path);
                File.Delete(path);

                using FileStream fs = File.Create(path);
                fs.Write(bytes, 0, bytes.Length);
                fs.Flush();
                fs.Close();

                ExtractZipFile(path);

                mLocalVersion = mRemoteVersion;
                SaveLocalVersion();

            } else {
                AlertBox.Show("更新失败");
            }
        } catch (Exception e) {
            Debug.LogError(e);
            AlertBox.Show("更新失败");
            bytes = null;
        }
        ViewMgr.Ins.HideView<ProgressPanel>();
        if (bytes == null) return;
        MessageBox.ShowConfirm("更新成功，需要重新启动应用", () => {
            Application.Quit();
        });

    }
}
