/*
 * Startup object that sets frame options, initializes the managers and then runs a chain of
 * coroutines. The chain reads version.txt from StreamingAssets and then from persistent data. It
 * clears patched data when the bundled version is newer and gives VersionChecker the version to
 * use. It then loads every registered config, preferring the persistent copy, and finally opens
 * LoginPanel. Each step starts the next, so a failed config read stops the chain before the login
 * view. Update pumps Client2Gs and tracks the canvas size every frame, and OnDestroy closes both
 * the Client2Gs connection and the worker.
 */
using cfg;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Asset bundle names loaded through ResMgr after the configs. The array is empty, so that loop
    /// runs zero times.
    /// </summary>
    private readonly string[] preloadAbs = new string[]
    {
    };

    private string mLocalVersion = string.Empty;
    private string mPersistVersion = string.Empty;
    /// <summary>
    /// Set only when LoadAllCfg gets through every config. StartPreLoad stops if it is still false.
    /// </summary>
    private bool mCfgLoaded;
    void Awake()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        Utils.Init();
        // The coroutine yields on its WWW request, so the managers below are initialized before
        // any version text is read.
        StartCoroutine(LoadLocalVersion());
        ResMgr.Init();
        ViewMgr.Init(gameObject);
        Singleton<LoginMgr>.Ins.Init();
        Singleton<ClassMgr>.Ins.Init();
        Singleton<StageMgr>.Ins.Init();
        Singleton<AndroidInterface>.Ins.Init();
    }

    /// <summary>
    /// 更新版本号后，下次启动删除旧的persistDatapath下所有数据
    /// </summary>
    private void VerifyVersion()
    {
        // Any exception from the comparison or the deletion is swallowed, so startup still reaches
        // VersionChecker.
        try
        {
            if (!string.IsNullOrEmpty(mPersistVersion))
            {
                // Only a positive result deletes. Equal versions keep the persistent data.
                if (Utils.CompareVersion(mLocalVersion, mPersistVersion) > 0)
                {
                    DeletePersistData();
                }
                else
                {
                    Logger.LogError("No Need to Delete");
                }
            }
        }
        catch (Exception)
        {
        }
    }

    IEnumerator LoadLocalVersion()
    {
        WWW www = new WWW(Utils.GetStreamingAssetPathForWWW("version.txt"));
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            mLocalVersion = Encoding.UTF8.GetString(www.bytes);
            // Line breaks become spaces and Trim strips them from the ends, so "1.2.3\r\n" becomes
            // "1.2.3". On a read error mLocalVersion stays empty, and Client2Gs still receives it.
            mLocalVersion = mLocalVersion.Replace('\r', ' ');
            mLocalVersion = mLocalVersion.Replace('\n', ' ');
            mLocalVersion = mLocalVersion.Trim();
        }
        Client2Gs.Ins.Init(mLocalVersion);
        StartCoroutine(LoadPersistVersion());
    }

    IEnumerator LoadPersistVersion()
    {
        WWW www = new WWW(Utils.GetPersistentDataPathForWWW("version.txt"));
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            mPersistVersion = Encoding.UTF8.GetString(www.bytes);
            mPersistVersion = mPersistVersion.Replace('\r', ' ');
            mPersistVersion = mPersistVersion.Replace('\n', ' ');
            mPersistVersion = mPersistVersion.Trim();
        }

        VerifyVersion();

        // mPersistVersion still holds the old text even after VerifyVersion deleted the file. In
        // that case the comparison below is positive and the local version is chosen.
        if (string.IsNullOrEmpty(mPersistVersion))
        {
            Singleton<VersionChecker>.Ins.Init(mLocalVersion);
        }
        else if (Utils.CompareVersion(mLocalVersion, mPersistVersion) >= 0)
        {
            Singleton<VersionChecker>.Ins.Init(mLocalVersion);
        }
        else
        {
            Singleton<VersionChecker>.Ins.Init(mPersistVersion);
        }
        StartCoroutine(StartPreLoad());
    }

    /// <summary>
    /// 删除旧的patch资源；
    /// </summary>
    private void DeletePersistData()
    {
        Logger.LogError("DeletePersistData");
        // Removes version.txt and, recursively, the cfg and icon folders. Each is removed only if
        // it exists.
        string persistVerion = Utils.GetPersistentDataPath("version.txt");
        if (File.Exists(persistVerion))
        {
            File.Delete(persistVerion);
        }
        string persistCfg = Utils.GetPersistentDataPath("cfg");
        if (Directory.Exists(persistCfg))
        {
            Directory.Delete(persistCfg, true);
        }
        string persistIcon = Utils.GetPersistentDataPath("icon");
        if (Directory.Exists(persistIcon))
        {
            Directory.Delete(persistIcon, true);
        }
    }

    IEnumerator StartPreLoad()
    {
        // Waits until every config has been read, or until the first failure.
        yield return StartCoroutine(LoadAllCfg());
        if (!mCfgLoaded)
        {
            yield break;
        }
        foreach (string preload in preloadAbs)
        {
            yield return ResMgr.Ins.LoadAB(preload, null, false);
        }
        // The login view opens only after all configs have been loaded.
        ViewMgr.Ins.ShowView<LoginPanel>(null, true);
        ViewMgr.Ins.CanvasSize = ViewMgr.Ins.CanvasTransfrom.sizeDelta;
    }

    void Update()
    {
        Client2Gs.Ins.Update();
        ViewMgr.Ins.CanvasSize = ViewMgr.Ins.CanvasTransfrom.sizeDelta;
    }

    private string GetHaveTime(int time)
    {
        // With time 90061, day = 1 and hour = 1 (from the remaining 3661), and min = 1 (from 90061
        // % 3600 = 61). The last rule keeps only "1 day 1 hour", built from strings 99 and 100.
        int day = time / 86400;
        int hour = (time % 86400) / 3600;
        int min = (time % 3600) / 60;
        string str = string.Empty;
        if (day > 0)
        {
            str += day + Utils.GetString(99);
        }
        if (hour > 0)
        {
            str += hour + Utils.GetString(100);
        }
        if (min > 0)
        {
            str += min + Utils.GetString(123);
        }
        // Anything under two minutes with no hours or days, including 0 seconds, shows as 1 of
        // unit 123. With time 3700, hour = 1 and min = 1, and since hour > 0 this rule does not
        // apply.
        if (day == 0 && hour == 0 && min <= 1)
        {
            str = 1 + Utils.GetString(123);
        }
        if (day > 0 && hour > 0)
        {
            str = day + Utils.GetString(99) + hour + Utils.GetString(100);
        }
        return str;
    }

    IEnumerator LoadAllCfg()
    {
        foreach (KeyValuePair<string, CfgManager.OnLoaded> pair in CfgManager.GetAll())
        {
            WWW www = null;
            {
                // Existence is checked on the plain file path, while the read uses the WWW URL
                // form of the same path.
                string filePath = Utils.GetPersistentDataPath("cfg/" + pair.Key);
                if (File.Exists(filePath))
                {
                    www = new WWW(Utils.GetPersistentDataPathForWWW("cfg/" + pair.Key));
                }
                else
                {
                    www = new WWW(Utils.GetStreamingAssetPathForWWW("cfg/" + pair.Key));
                }
                yield return www;
            } 
            if (string.IsNullOrEmpty(www.error))
            {
                // The CfgManager handler for this file receives the raw bytes.
                pair.Value(www.bytes);
                www.Dispose();
            }
            else
            {

                Debug.LogError(www.error);
                www.Dispose();
                // The first failed read ends the loop and the start: the remaining configs and
                // BookMgr.Init are skipped and the login view does not open.
                AlertBox.Show(Consts.TIP_REQUEST_ERROR);
                yield break;
            }
        }        
        // Runs only after every config is loaded.
        Singleton<BookMgr>.Ins.Init();
        mCfgLoaded = true;
    }

    void OnDestroy()
    {
        Client2Gs.Ins.Close();
        Worker.Ins.Destroy();
    }
}
