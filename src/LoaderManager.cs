/*
 * Queues bundle, asset and scene load tasks and runs at most mMaxLoaderCount of them at a time as
 * coroutines on this component. Load takes a pooled LoadTaskItem, fills it and appends it to a
 * pending list. Each frame, Update starts pending tasks in BeginLoad while a slot is free and
 * reports progress for tasks that have a progress callback. BeginLoad asks AssetBundleManager for
 * one operation per url and waits on each in turn. It then fires the per-item and final callbacks,
 * and one frame later unloads the task's bundles, returns the item to the pool and frees its slot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// 加载管理类
/// </summary>
public class LoaderManager : SingletonMonoBehaviour<LoaderManager>
{
    /// <summary>
    /// 加载器
    /// </summary>
    private uint mMaxLoaderCount = 6;
    /// <summary>
    /// Counts BeginLoad coroutines in flight. It is raised at the start of BeginLoad and lowered at
    /// the end.
    /// </summary>
    private uint mCurrentLoaderCount = 0;

    /// <summary>
    /// 加载任务
    /// </summary>
    private List<LoadTaskItem> mLoadTasks;

    /// <summary>
    /// 进度加载
    /// </summary>
    private List<LoadTaskItem> mProgressLoadTasks;

    /// <summary>
    /// 输出uI基础资源
    /// </summary>
    static public bool OutputUIBaseResUrls = false;

    /// <summary>
    /// The final callback receives the entry for the task's first url, or null when no request was
    /// made.
    /// </summary>
    public delegate void OnLoadComplete(LoadedAssetBundle ab, object args);

    /// <summary>
    /// Called after each url finishes, with that url's loaded bundle entry.
    /// </summary>
    public delegate void OnLoadItemComplete(LoadedAssetBundle ab, object args);

    public delegate void OnLoadProgress(float progress);

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Both lists exist only after Awake, so Load and Update rely on it having run.
        mLoadTasks = new List<LoadTaskItem>();
        mProgressLoadTasks = new List<LoadTaskItem>();
    }

    /// <summary>
    /// 加载器
    /// </summary>
    /// <returns></returns>
    public IEnumerator Initialize()
    {
        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();
        // AssetBundleManager.Initialize may return no operation, and then there is nothing to wait
        // for.
        if (request != null)
            yield return StartCoroutine(request);
    }

    /// <summary>
    /// 加载资源，返回GameObject
    /// </summary>
    /// <param name="assetPath">资源路径</param>
    /// <returns>资源</returns>
    public GameObject LoadAssetAtPath(string assetPath)
    {
        return null;
    }

    /// <summary>
    /// 卸载场景
    /// </summary>
    /// <param name="sceneName">场景名</param>
    public void UnloadScene(string sceneName)
    {
        // The returned async operation is not kept, so callers cannot wait on the unload.
        UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(sceneName);
    }

    /// <summary>
    /// 加载ab包
    /// </summary>
    /// <param name="assetBundleName">包名</param>
    /// <param name="onAssetBundleLoadComplete">完成回调</param>
    public LoadTaskItem Load(string assetBundleName, OnLoadComplete onAssetBundleLoadComplete, object args = null)
    {
        // With no asset name, BeginLoad loads the asset named after the bundle's file name
        // instead.
        return Load(assetBundleName, null, null, onAssetBundleLoadComplete, args);
    }

    /// <summary>
    /// 加载ab包
    /// </summary>
    /// <param name="assetBundleName">ab包名</param>
    /// <param name="assetName">资源名</param>
    /// <param name="assetType">资源类型</param>
    /// <param name="onAssetBundleLoadComplete">完成回调</param>
    /// <param name="args">传递的类型</param>
    public LoadTaskItem Load(string assetBundleName, string assetName, Type assetType, OnLoadComplete onAssetBundleLoadComplete, object args = null)
    {
        LoadTaskItem assetLoader = PoolManager<LoadTaskItem>.Get();
        // Pooled items keep state from earlier use, so the item is reset before being filled.
        assetLoader.Reset();
        assetLoader.urls.Add(assetBundleName);
        assetLoader.assetName = assetName;
        assetLoader.assetType = assetType;
        assetLoader.args = args;
        assetLoader.OnAssetBundleLoadComplete = onAssetBundleLoadComplete;

        // The task is only queued here. It starts when Update next finds a free slot, so no
        // callback fires inside this call.
        mLoadTasks.Add(assetLoader);

        // Update and BeginLoad also read fields not set here, such as sceneName, additive,
        // loadFromCacheOrWebServer and OnAssetLoadProgress. A caller can set them on the returned
        // item before the next Update.
        return assetLoader;
    }

    /// <summary>
    /// 加载列表中的AssetBundle
    /// </summary>
    /// <param name="assetbundles">ab包名</param>
    /// <param name="onAssetBundleLoadComplete">加载完成</param>
    /// <param name="args">自定义参数</param>
    public LoadTaskItem Load(List<string> assetbundles, OnLoadComplete onAssetBundleLoadComplete, OnLoadItemComplete onAssetBundleLoadItemComplete, object args = null)
    {
        LoadTaskItem assetLoader = PoolManager<LoadTaskItem>.Get();
        assetLoader.Reset();
        // All urls run in order inside one task and use a single loader slot.
        assetLoader.urls.AddRange(assetbundles);
        assetLoader.OnAssetBundleLoadComplete = onAssetBundleLoadComplete;
        assetLoader.OnAssetBundleLoadItemComplete = onAssetBundleLoadItemComplete;
        assetLoader.args = args;

        mLoadTasks.Add(assetLoader);

        return assetLoader;

    }

    /// <summary>
    /// 更新加载
    /// </summary>
    void Update()
    {
        //加载器
        for (int index = 0; index < mLoadTasks.Count; index++)
        {
            // Once the slots are full, the remaining tasks stay pending for a later frame.
            if (HasFreeLoader())
            {
                LoadTaskItem assetLoader = mLoadTasks[index];
                mLoadTasks.RemoveAt(index);
                // Stepping the index back after RemoveAt keeps the loop from skipping the next
                // task.
                --index;
                if (assetLoader.OnAssetLoadProgress != null)
                {
                    // Only tasks that already have a progress callback when they start are
                    // tracked.
                    mProgressLoadTasks.Add(assetLoader);
                }
                // StartCoroutine runs BeginLoad up to its first yield, which raises
                // mCurrentLoaderCount at once. For example, with a cap of 6, four running and five
                // pending, two start and three wait.
                StartCoroutine(BeginLoad(assetLoader));                
            }
        }

        //回调进度
        for (int index = 0; index < mProgressLoadTasks.Count; index++)
        {
            LoadTaskItem assetLoader = mProgressLoadTasks[index];
            if (assetLoader.OnAssetLoadProgress != null)
            {
                // Progress is reported every frame until BeginLoad removes the task.
                assetLoader.OnAssetLoadProgress.Invoke(assetLoader.Progress());                
            }
        }
    }

    /// <summary>
    /// 是否有空闲
    /// </summary>
    /// <returns>True = 是</returns>
    protected bool HasFreeLoader()
    {
        return mCurrentLoaderCount < mMaxLoaderCount;
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    protected IEnumerator BeginLoad(LoadTaskItem assetLoader)
    {
        // The slot stays taken for the whole task, including the extra frame before release.
        ++mCurrentLoaderCount;
        bool loadFromCacheOrWebServer = assetLoader.loadFromCacheOrWebServer;
        AssetBundleLoadOperation request = null;
        string url = "";
        string bundle = "";
        string[] parts;
        for (int index = 0; index < assetLoader.urls.Count; index++)
        {
            url = assetLoader.urls[index];
            // A fresh list for each url, passed to the manager to collect that url's
            // sub-operations for progress.
            assetLoader.progressLoaders[url] = new List<AssetBundleLoadOperation>();

            if (!string.IsNullOrEmpty(assetLoader.assetName))
            {
                request = AssetBundleManager.LoadAssetAsync(
                                                    url, 
                                                    assetLoader.assetName, 
                                                    assetLoader.assetType,
                                                    assetLoader.progressLoaders[url],
                                                    loadFromCacheOrWebServer);
            }
            else if (url == assetLoader.sceneName)
            {
                // The bundle name is the last path segment with ResUrl.Endfix removed; for
                // example, "a/b/town" followed by Endfix gives "town".
                parts = url.Split('/');
                bundle = parts[parts.Length - 1];
                bundle = bundle.Replace(ResUrl.Endfix, "");
                request = AssetBundleManager.LoadLevelAsync(assetLoader.sceneName, bundle, assetLoader.additive, assetLoader.progressLoaders[url], loadFromCacheOrWebServer);
            }
            else
            {
                parts = url.Split('/');
                bundle = parts[parts.Length - 1];
                bundle = bundle.Replace(ResUrl.Endfix, "");
                request = AssetBundleManager.LoadAssetAsync(
                                                    url, 
                                                    bundle, 
                                                    typeof(Object),
                                                    assetLoader.progressLoaders[url],
                                                    loadFromCacheOrWebServer);
            }

            // A request is an IEnumerator whose MoveNext waits on IsDone, so yielding it pauses
            // until that load ends. OnAssetBundleLoadItemComplete fires after that, or at once
            // when no request was made.
            if (request != null)
            {
                // subLoaders later decides whether the final callback gets a bundle entry or null.
                assetLoader.subLoaders.Add(request);
                yield return request;
            }
            {
                // Exceptions from the item callback are only logged, so the remaining urls still
                // load.
                try
                {
                    if (assetLoader.OnAssetBundleLoadItemComplete != null)
                    {
                        assetLoader.OnAssetBundleLoadItemComplete(AssetBundleManager.GetLoadedAssetBundle(url), assetLoader.args);
                    }                        
                }
                catch (Exception e)
                {
                    GLogger.Exception(e);
                }
            }
        }

        try
        {
            if (assetLoader.OnAssetBundleLoadComplete != null)
            {
                // Scene tasks get the loading entry, other tasks get the loaded entry; only
                // urls[0] is passed even when a task has several urls.
                if (!string.IsNullOrEmpty(assetLoader.sceneName))
                {
                    assetLoader.OnAssetBundleLoadComplete(assetLoader.subLoaders.Count > 0 ? AssetBundleManager.GetLoadingAssetBundle(assetLoader.urls[0]) : null, assetLoader.args);
                }                    
                else
                {
                    assetLoader.OnAssetBundleLoadComplete(assetLoader.subLoaders.Count > 0 ? AssetBundleManager.GetLoadedAssetBundle(assetLoader.urls[0]) : null, assetLoader.args);
                }
            }                
        }
        catch (Exception e)
        {
            GLogger.Exception(e);
        }

        // Progress callbacks stop before the item is returned to the pool.
        if (mProgressLoadTasks.Contains(assetLoader))
        {
            mProgressLoadTasks.Remove(assetLoader);
        }

        // Waits one frame, so the bundles are still present for the rest of the frame in which the
        // callbacks ran.
        yield return null;

        assetLoader.UnloadAssetBundles();
        // After release the item may be handed out again by the pool, so callers should not keep
        // using it.
        PoolManager<LoadTaskItem>.Release(assetLoader);

        // The slot is freed only after cleanup, so a new task can start from the next Update.
        --mCurrentLoaderCount;
        yield return true;
    }

    /// <summary>
    /// 删除
    /// </summary>
    public void Destroy()
    {
        // Only tasks still waiting in the pending list are unloaded here; they stay in the list.
        foreach (var item in mLoadTasks)
        {
            item.UnloadAssetBundles();
        }
    }
}
