/*
 * Defines load operations that a Unity coroutine can yield on, because the abstract base maps
 * IsDone onto IEnumerator.MoveNext. Two bundle loaders fetch a bundle: one reads a local file,
 * synchronously or asynchronously depending on AssetBundleManager.BundleLoadAssetAsync; the other
 * uses WWW, with a shared cap on concurrent requests. On success either loader stores the bundle
 * into the entry that AssetBundleManager.GetLoadingAssetBundle returns and flags that entry done.
 * The asset operation waits until the manager reports its bundle loaded, then starts an async load
 * of one named asset, or of all assets for the UI template bundle. The manifest operation builds
 * on it and publishes the loaded AssetBundleManifest.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 加载基类
/// </summary>
public abstract class AssetBundleLoadOperation : IEnumerator
{
    /// <summary>
    /// Returning true means the operation still needs polling. The subclasses here return false
    /// once their asset request has started or a download error is known.
    /// </summary>
    public abstract bool Update();

    public abstract bool IsDone();

    public object Current
    {
        get
        {
            // Current is always null, so each step of this nested enumerator only waits one frame.
            return null;
        }
    }
    public bool MoveNext()
    {
        // Stays true until IsDone, so a coroutine that yields this operation resumes only after it
        // is done. It does not call Update itself.
        return !IsDone();
    }

    /// <summary>
    /// Empty, so an operation cannot be restarted through the enumerator.
    /// </summary>
    public void Reset()
    {
    }

    public virtual float Progress()
    {
        // The default jumps from 0 straight to 1 when done, with nothing in between. Subclasses
        // override it to report real progress.
        return IsDone() ? 1 : 0;
    }

    public virtual void Dispose() { }

    public virtual bool CaculateProgress() { return true; }
}

/// <summary>
/// 读本地包
/// </summary>
public class AssetBundleDownloadFromFileOperation : AssetBundleDownloadFromWWWOperation
{
    /// <summary>
    /// Set only on the async path. It is cleared once FinishDownload has handed its bundle to the
    /// manager entry.
    /// </summary>
    AssetBundleCreateRequest assetBundleRequestFile;
    /// <summary>
    /// Set true on the sync path before the blocking load, and on the async path only after the
    /// request has been yielded to completion.
    /// </summary>
    bool isLoadComplete;
    string m_Url;

    public AssetBundleDownloadFromFileOperation(string assetBundleName, string url)
        :base(assetBundleName)
    {
        m_Url = url;

        // Loading starts in the constructor, not on the first Update.
        if (AssetBundleManager.BundleLoadAssetAsync)
        {
            CoroutineManager.Instance.StartCoroutine(LoadFromFileAsync());
        }
        else
        {
            LoadFromFile();
        }
    }

    protected IEnumerator LoadFromFileAsync()
    {
        isLoadComplete = false;
        assetBundleRequestFile = AssetBundle.LoadFromFileAsync(m_Url);
        yield return assetBundleRequestFile;
        isLoadComplete = true;
    }

    protected void LoadFromFile()
    {
        // Setting the flag first is harmless, because LoadFromFile blocks and nothing reads the
        // flag before it returns.
        isLoadComplete = true;
        AssetBundle bundle = AssetBundle.LoadFromFile(m_Url);
        // A null result leaves the manager entry untouched and only records and logs the error.
        if (bundle == null)
        {
            error = string.Format("{0} is not a valid asset bundle.", m_Url);
            GLogger.Error(error);
        }
        else
        {
            assetBundle = AssetBundleManager.GetLoadingAssetBundle(assetBundleName);
            assetBundle.assetBundle = bundle;
            assetBundle.isDone = true;
        }
    }

    protected override bool downloadIsDone
    {
        get { return isLoadComplete; }
    }

    protected override void FinishDownload()
    {
        try
        {
            // A null request means the sync path ran and has already stored the bundle, so there
            // is nothing to do here.
            if (assetBundleRequestFile != null)
            {
                AssetBundle bundle = assetBundleRequestFile.assetBundle;
                if (bundle == null)
                {
                    error = string.Format("{0} is not a valid asset bundle.", m_Url);
                    GLogger.Error(error);
                }
                else
                {
                    assetBundle = AssetBundleManager.GetLoadingAssetBundle(assetBundleName);
                    assetBundle.assetBundle = assetBundleRequestFile.assetBundle;
                    assetBundle.isDone = true;
                }

                // Cleared so that a second FinishDownload call does nothing.
                assetBundleRequestFile = null;
            }
        }
        catch (Exception ex)
        {
            GLogger.Exception(ex);
        }
    }

    public override float Progress()
    {
        // Reports 1 once the load is complete or done; otherwise it reports the request's own
        // progress, such as 0.4 partway through.
        return isLoadComplete || IsDone() || assetBundleRequestFile.isDone ? 1.0f : assetBundleRequestFile.progress;
    }

    public override string GetSourceURL()
    {
        return m_Url;
    }
}

/// <summary>
/// 远程加载AssetBundle
/// </summary>
public class AssetBundleWWWLoader : AssetBundleDownloadFromWWWOperation
{
    /// <summary>
    /// Holds names of bundles whose cache write is in progress or has succeeded, shared by all
    /// loaders. It is locked because the write lambda also edits it. An entry is removed only when
    /// a write fails, so each name is written successfully at most once.
    /// </summary>
    private static Dictionary<string, bool> mAsyncWritings = new Dictionary<string, bool>();
    /// <summary>
    /// currentWWWCount is raised in CreateWWW and lowered in LoadAssetBundle, so at most
    /// limitWWWCount requests run at once.
    /// </summary>
    public static int limitWWWCount = 5;
    public static int currentWWWCount = 0;

    bool mWriteCache = false;
    bool mIsDownLoadBegin = false;
    bool mIsDownLoadEnd = false;

    WWW mWWW;
    byte[] mFileBuffer;

    AssetBundle mAssetBundle;

    string m_Url;

    static public WWW CreateWWW(string url)
    {
        // At the cap this returns null and the caller retries on its next Update. For example,
        // with five requests in flight a sixth loader gets null.
        if (currentWWWCount < limitWWWCount)
        {
            ++currentWWWCount;
            return new WWW(url);
        }
        else
            return null;
    }

    public AssetBundleWWWLoader(string assetBundleName, string url, bool writeCache = false)
        : base(assetBundleName)
    {
        m_Url = url;
        mIsDownLoadBegin = false;
        mIsDownLoadEnd = false;
        mWriteCache = writeCache;
    }

    public IEnumerator LoadAssetBundle()
    {
        // Waits until the WWW request has finished, whether it succeeded or failed.
        yield return mWWW;
        error = mWWW.error;
        
        // The slot is freed on both success and failure.
        --currentWWWCount;
        if (string.IsNullOrEmpty(mWWW.error))
        {
            // The raw bytes are kept only for the optional cache write in FinishDownload.
            mFileBuffer = mWWW.bytes;
            mAssetBundle = mWWW.assetBundle;
            mIsDownLoadEnd = true;
        }
        else
        {
            mIsDownLoadEnd = true;
            mAssetBundle = null;
            GLogger.Error("AssetBundle load error. url:{0}  error:{1}", mWWW.url, mWWW.error);
        }
    }

    public override bool Update()
    {
        if (!mIsDownLoadBegin)
        {
            // The request is created lazily, on the first Update that finds a free WWW slot.
            mWWW = CreateWWW(m_Url);

            if (mWWW != null)
            {
                mIsDownLoadBegin = true;
                CoroutineManager.Instance.StartCoroutine(LoadAssetBundle());
            }
        }

        // While no slot is free this returns true so it is polled again, and base.Update is
        // skipped.
        if (!mIsDownLoadBegin)
        {
            return true;
        }

        return base.Update();
    }

    /// <summary>
    /// Done only after the request has started and the coroutine has stored its result.
    /// </summary>
    protected override bool downloadIsDone { get { return mIsDownLoadBegin && mIsDownLoadEnd; } }

    protected override void FinishDownload()
    {
        try
        {
            // On a WWW error, error already holds mWWW.error and nothing is stored.
            if (string.IsNullOrEmpty(error))
            {
                if (mAssetBundle == null)
                {
                    error = string.Format("{0} is not a valid asset bundle.", m_Url);
                }
                else
                {
                    assetBundle = AssetBundleManager.GetLoadingAssetBundle(assetBundleName);
                    assetBundle.assetBundle = mAssetBundle;
                    assetBundle.isDone = true;

                    if (mWriteCache)
                    {
                        // Writing is skipped while GameExtResUpdater is downloading the same
                        // bundle.
                        if (GameExtResUpdater.Instance == null || !GameExtResUpdater.Instance.IsDownloading(assetBundleName))
                        {
                            // The check and insert happen under one lock, so only the first loader
                            // for a bundle name starts a write.
                            lock (mAsyncWritings)
                            if (!mAsyncWritings.ContainsKey(assetBundleName))
                            {
                                mAsyncWritings[assetBundleName] = true;
                                
                                //写文件
                                var tempBuff = mFileBuffer;
                                // The buffer and name are copied into locals because mFileBuffer
                                // is nulled at the end of this method, before the queued write may
                                // run.
                                var tempAssetBundleName = assetBundleName;
                                Loom.RunAsync(() =>
                                {                             
                                    try
                                    {
                                        // With cacheRootPath "C" and bundle name "ui/a", the file
                                        // path becomes "C/ui/a".
                                        var filePath = string.Format("{0}/{1}", ApplicationConfig.cacheRootPath, tempAssetBundleName);
                                        var ret = AppTools.CreateBinFile(filePath, tempBuff);
                                        if (ret)
                                        {
                                            ResItem resItem = new ResItem();
                                            // The record holds the name, the MD5 of the written
                                            // bytes, and their length. It is then added through
                                            // Loom.QueueOnMainThread.
                                            resItem.Update(tempAssetBundleName, Engine.MD5Hash.Get(tempBuff), tempBuff.Length);
                                            Loom.QueueOnMainThread(() =>
                                            {
                                                ApplicationConfig.AddLocalItem(resItem);
                                                GLogger.Info("游戏中远程下载资源完毕，写入到本地文件:{0},{1},{2}", resItem.path, resItem.md5, resItem.size);
                                            });
                                        }
                                        else
                                        {
                                            // A failed write removes the entry so that a later
                                            // loader can try again.
                                            lock (mAsyncWritings)
                                            {
                                                mAsyncWritings.Remove(tempAssetBundleName);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        lock (mAsyncWritings)
                                        {
                                            mAsyncWritings.Remove(tempAssetBundleName);
                                        }
                                        GLogger.Exception(ex);
                                    }
                                });                            
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            GLogger.Exception(ex);
        }

        // Every finish drops the buffer, the bundle reference and the WWW request; the bundle
        // itself stays held by the manager entry.
        mFileBuffer = null;
        mAssetBundle = null;
        mWWW.Dispose();
        mWWW = null;
    }

    public override float Progress()
    {
        // Before a slot is obtained, mWWW is still null, so progress is 0.
        if (!mIsDownLoadBegin)
        {
            return 0.0f;
        }

        return IsDone() ? 1.0f : mWWW.progress;
    }

    public override string GetSourceURL()
    {
        return m_Url;
    }
}

/// <summary>
/// AssetBundle 资源加载
/// </summary>
public class AssetBundleLoadAssetOperationFull : AssetBundleLoadOperation
{
    protected string m_AssetBundleName;
    protected string m_AssetName;
    /// <summary>
    /// Filled by the out parameter of AssetBundleManager.GetLoadedAssetBundle on each Update poll.
    /// </summary>
    protected string m_DownloadingError;
    protected System.Type m_Type;
    /// <summary>
    /// Non-null once the asset load has started; from then on Update has nothing left to do.
    /// </summary>
    protected AssetBundleRequest m_Request;
    /// <summary>
    /// Flips to true only after the asset request has been yielded to completion.
    /// </summary>
    protected bool assetLoaded;

    public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
    {
        m_AssetBundleName = bundleName;
        m_AssetName = assetName;
        m_Type = type;        
    }

    public string assetBundleName
    {
        get { return m_AssetBundleName; }
    }

    public string assetName
    {
        get { return m_AssetName; }
    }

    public override void Dispose()
    {
        base.Dispose();

        m_Request = null;
    }

    public override bool Update()
    {
        if (m_Request != null)
        {
            return false;
        }

        // Returns the bundle once the manager reports it loaded; otherwise it may report a
        // download error.
        LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
        if (bundle != null)
        {
            // The UI template bundle loads all assets of m_Type instead of the single named asset.
            if (m_AssetBundleName == ResUrl.UITemplatePath)
            {
                CoroutineManager.Instance.StartCoroutine(LoadAllAssetAsync(bundle));
            }
            else
            {
                CoroutineManager.Instance.StartCoroutine(LoadAssetAsync(bundle));
            }
            
            // StartCoroutine runs the coroutine up to its first yield immediately, so m_Request is
            // already set when this returns.
            return false;
        }
        else
        {
            // A download error also ends polling, and IsDone then reports done.
            if (!string.IsNullOrEmpty(m_DownloadingError))
            {
                return false;
            }
        }

        return true;
    }

    protected IEnumerator LoadAssetAsync(LoadedAssetBundle bundle)
    {
        bundle.assetName = m_AssetName;
        assetLoaded = false;
        m_Request = bundle.assetBundle.LoadAssetAsync(bundle.assetName, m_Type);
        
        // The request is stored on the shared bundle entry as well, so it can be reached from the
        // entry.
        bundle.request = m_Request;

        yield return m_Request;
        assetLoaded = true;
    }

    protected IEnumerator LoadAllAssetAsync(LoadedAssetBundle bundle)
    {
        bundle.assetName = m_AssetName;
        assetLoaded = false;
        m_Request = bundle.assetBundle.LoadAllAssetsAsync(m_Type);
        bundle.request = m_Request;
        yield return m_Request;
        assetLoaded = true;
    }

    public override bool IsDone()
    {        
        // A download error with no started request counts as done, and it is logged each time
        // IsDone is asked.
        if (m_Request == null && m_DownloadingError != null)
        {
            GLogger.Error(m_DownloadingError);
            return true;
        }

        return assetLoaded;
    }

    public override float Progress()
    {
        if (m_Request != null)
        {            
            // Progress stays 0 until the asset request exists, then follows that request until
            // done.
            return IsDone() ? 1f : m_Request.progress;
        }
        else
        {
            return 0.0f;
        }
    }
}

/// <summary>
/// 加载
/// </summary>
public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
{
    public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type)
        : base(bundleName, assetName, type)
    {
    }

    public override bool Update()
    {
        // The base call starts the manifest asset load; its return value is not used here.
        base.Update();
        
        // Once the request has finished, the manifest is read from the loaded bundle into the
        // manager's static field, and polling stops.
        if (m_Request != null && m_Request.isDone)
        {
            AssetBundleManager.AssetBundleManifestObject = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName).GetAsset<AssetBundleManifest>();
            return false;
        }
        return true;
    }
}
