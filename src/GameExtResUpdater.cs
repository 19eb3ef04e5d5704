/*
 * Downloads the extra resource files that the server's resource list has and the local list lacks
 * or holds in another form, and reports progress and speed while it runs. BeginDownload starts
 * DownloadResListFile. When the list arrives, CollectNeedUpdateResList parses it and builds the
 * set of files to fetch, and DownloadResItems then fetches those files one at a time through
 * UpdateFileByHttpRequest. When every file has arrived, OnDownLoadComplete records the new list
 * numbers and calls the completion callback. mAsyncWriteState and mAsyncError are shared by the
 * download callbacks and the coroutines that poll them, so only one file fetch may run at a time.
 * On a failure, a retry or quit alert is shown, and CheckGameVersion may set mNotMatchVersion,
 * which changes the alert text and turns retry into quitting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameExtResUpdater : MonoBehaviour
{
    /// <summary>
    /// Steps of a single file fetch, which the fetch coroutines poll. Writing is used only by
    /// UpdateFile while its async write is running. Finished is set either by WriteFileFinished or
    /// by an MD5 match in UpdateFileByHttpRequest.
    /// </summary>
    protected enum AsyncWriteFileState
    {
        Download,
        Writing,
        Finished,
        Failure
    }

    protected enum DownloadMode
    {
        WWW,
        HttpWebRequest
    }

    //是否需要更新
    public static bool CheckNeedUpdateExtRes()
    {
        // Returns false when there is no local list. Otherwise an update is needed only while the
        // local resVersion is lower than its resNum.
        if (ApplicationConfig.localResList!=null && ApplicationConfig.localResList.resVersion < ApplicationConfig.localResList.resNum)
        {
            return true;
        }
        return false;
    }

    protected DownloadMode          mDownloadMode = DownloadMode.WWW;

    protected ResList               mResList;

    /// <summary>
    /// mTotalFileCount counts the files left after the architecture filter in
    /// CollectNeedUpdateResList.
    /// </summary>
    protected int                   mTotalFileCount;
    protected int                   mDownloadedFileCount;
    /// <summary>
    /// Sum of the listed sizes of the files to fetch, in the same units as ResItem.size.
    /// GetTotalDownloadSize treats these as bytes.
    /// </summary>
    protected float                 mTotalDownLoadSize;
    /// <summary>
    /// Fraction of the resource-list download done, as reported by SimpleDownloader.
    /// </summary>
    protected float                 progress;
    public GameUpdaterState state { get { return mState; } }
    /// <summary>
    /// mDownLoadSize sums the listed sizes of files already finished. mCurrentDownLoadFileSize
    /// estimates the part of the current file received so far.
    /// </summary>
    protected float                 mDownLoadSize;
    protected float                 mCurrentDownLoadFileSize;
    protected List<ResItem>         mDownloadFileList;

    /// <summary>
    /// Speed sampling state for Update: the time of the last sample, the last speed in kb/s, and
    /// the byte total at the last sample.
    /// </summary>
    protected float mDownloadSpeedStartTime = 0;
    protected float mDownloadSpeed = 0;
    protected float mDownloadLastSize = 0;

    protected GameUpdaterState      mState = GameUpdaterState.Init;

    /// <summary>
    /// Callbacks given to BeginDownload. Destroy clears them.
    /// </summary>
    private Action Func_DownloadComplete;
    private Action<string> Func_DownloadError;

    protected bool                  mDownloadPause;
    public bool downloadPause { get { return mDownloadPause; } set { mDownloadPause = value; } }
    protected bool                  mDownloadCancel;
    public bool downloadCancel { get { return mDownloadCancel; } set { mDownloadCancel = value; } }
    /// <summary>
    /// Set only by VerificationVersion, and nothing here clears it, so once true it stays true for
    /// this component.
    /// </summary>
    protected bool                  mNotMatchVersion;//检测到最新版best版本
    protected bool                  mIsVerifiVersion;

    /// <summary>
    /// While items download, the result is (finished + current partial) / total. For example, 400
    /// finished plus 100 partial of 1000 gives 0.5. After the downloads, and in any other state, it
    /// returns 1.
    /// </summary>
    public virtual float GetProgress()
    {
        if (mState == GameUpdaterState.DownloadResList)
        {
            return progress;
        }
        else if(mState == GameUpdaterState.DownloadResItems)
        {
            return (mDownLoadSize + mCurrentDownLoadFileSize) / mTotalDownLoadSize;
        }

        return 1;
    }
    public static GameExtResUpdater Instance = null;

    public void Awake()
    {
        // The most recently awoken instance becomes the static Instance.
        Instance = this;
    }

    public void Destroy()
    {
        Instance = null;
        Func_DownloadComplete = null;
        Func_DownloadError = null;
        // Resolves to UnityEngine.Object.Destroy and removes this component.
        Destroy(this);
    }

    public float GetTotalDownloadSize()
    {
        // Converts bytes to megabytes, for example 5,242,880 / 1,048,576 = 5.0.
        return mTotalDownLoadSize / (1024.0f * 1024.0f);
    }

    public int DownloadedFileCount
    {
        get { return mDownloadedFileCount; }
    }

    public int TotalFileCount
    {
        get { return mTotalFileCount; }
    }

    /// <summary>
    /// Does nothing while the list or the items are downloading. From Init, Failure or Complete it
    /// replaces both callbacks and starts over from the resource list.
    /// </summary>
    public virtual void BeginDownload(Action loadComplete, Action<string> loadError)
    {
        if (mState != GameUpdaterState.DownloadResItems && mState != GameUpdaterState.DownloadResList)
        {
            Func_DownloadComplete = loadComplete;
            Func_DownloadError = loadError;

            StartCoroutine(DownloadResListFile());
        }
    }

    public void OnError(string error)
    {
        if (Func_DownloadError != null)
            Func_DownloadError(error);
    }

    /// <summary>
    /// Because the flag is set true before the request starts, the loop body runs at most once per
    /// call, and a call made while a check is pending does nothing. The callback clears the flag so
    /// that a later call can check again.
    /// </summary>
    void CheckGameVersion()
    {
        while (mIsVerifiVersion == false)
        {
            mIsVerifiVersion = true;
            var serverVersionListUrl = ApplicationConfig.VersionListPath;
            var url = string.Format("{0}/{1}", ApplicationConfig.cdnResRootUrl, serverVersionListUrl);
            BaseLogger.Warning("开始校验版本 " + url);

            StartCoroutine(SimpleDownloader.DownloadFile(url, true, (downOK, www) =>
            {
                mIsVerifiVersion = false;
                if (downOK)
                {
                    VerificationVersion(www.bytes);
                }
                else
                {
                    UpdateAPMSender.Send(1501, "下载失败 " + www.url + " " + www.error);
                    BaseLogger.Error("校验版本失败，真实请求url：{0}，错误信息：{1}", www.url, www.error);
                }
            }));
        }
    }

    void VerificationVersion(byte[] bytes)
    {
        // Picks the entry for this platform and compares its resVersion with the running one as
        // strings. A missing entry leaves mNotMatchVersion unchanged.
        Dictionary<string, VersionParser> versions = VersionParser.ParseVersionList(bytes);
        VersionParser server;
        versions.TryGetValue(ApplicationConfig.platformName, out server);
        if (server != null && server.resVersion.ToString() != ApplicationConfig.resVersion.ToString())
            mNotMatchVersion = true;

    }
    
    /// <summary>
    /// The handler below serves both as the first attempt, invoked directly with OK, and as the
    /// close handler of the retry alert. Pressing retry runs the download again, and the other
    /// button quits the application.
    /// </summary>
    protected virtual IEnumerator DownloadResListFile()
    {
        BaseLogger.Info("下载ResList文件");
        bool isUpdated = false;

        mDownloadCancel = false;

        string serverResListUrl = ApplicationConfig.GetServerResListUrl(true);
        // The same relative path is used under the cache root and under the CDN patch URL.
        string localFilePath = string.Format("{0}/{1}", ApplicationConfig.cacheRootPath, serverResListUrl);

        string url = string.Format("{0}/{1}", ApplicationConfig.cdnResPatchUrl, serverResListUrl);

        BaseLogger.Warning("ResList下载地址 " + url);

        progress = 0;
        UIAlert.CloseHandler onDownloadVersionListFile = null;
        onDownloadVersionListFile = (flag, args, isOn) =>
        {
            if (flag == UIAlert.OK)
            {
                mState = GameUpdaterState.DownloadResList;
                StartCoroutine(SimpleDownloader.DownloadFile(url, true, (downOK, www) =>
                {
                    if (downOK)
                    {
                        // isUpdated becomes true only if the list was also saved to the cache.
                        // Parsing and item downloads start whether or not the save worked.
                        if (AppTools.CreateBinFile(localFilePath, www.bytes))
                        {
                            isUpdated = true;
                            BaseLogger.Info("下载ResList并写入到本地成功");
                        }
                        StartCoroutine(CollectNeedUpdateResList(www.text));
                    }
                    else
                    {
                        mState = GameUpdaterState.Failure;

                        // 下载失败，判断是否需要更新版本
                        CheckGameVersion();

                        string allErrInfo = "响应头：";  // 在日志中发现有的响应头里没有content-length，导致超时
                        if (www.responseHeaders != null)
                        {
                            // Pairs are joined with no separator, for example "a=1b=2".
                            foreach (KeyValuePair<string, string> it in www.responseHeaders)
                            {
                                allErrInfo += it.Key + "=" + it.Value;
                            }
                        }
                        UpdateAPMSender.Send(1502, "下载失败 " + www.url + " " + www.error + " 目标资源ip地址为:" + GameUtility.GetCdnIpAddress() + " " + allErrInfo);
                        BaseLogger.Error("下载ResList失败，真实请求url：{0}，错误信息：{1}", www.url, www.error);

                        // CheckGameVersion finishes asynchronously, so this choice uses the flag
                        // as set by any earlier check.
                        string error = mNotMatchVersion ? "资源版本文件下载失败，检测到当前游戏版本过低是否重启?" : "资源版本文件下载失败，请检查网络并重试";
                        UIAlert.Alert(error, "提示", UIAlert.OK | UIAlert.CANCEL, onDownloadVersionListFile, "重试", "退出");
                    }
                },

                (prog) =>
                {
                    progress = prog;
                }));
            }
            else
            {
                Application.Quit();
            }
        };

        onDownloadVersionListFile(UIAlert.OK, null, false);

        // Keeps this coroutine alive until the list has been saved locally.
        while (!isUpdated)
            yield return null;

        yield return true;
    }
    
    /// <summary>
    /// Parses the list text on a worker thread through Loom.RunAsync and polls the flag once per
    /// frame. The comparison with the local list then runs back on the main-thread coroutine.
    /// </summary>
    protected IEnumerator CollectNeedUpdateResList(string text)
    {
        bool ParseTextFinished = false;
        Loom.RunAsync(() =>
        {
            mResList = new ResList();
            mResList.ReadByText(text);
            ParseTextFinished = true;
        });

        while (!ParseTextFinished)
            yield return null;

        // The result is the set of files that DownloadResItems will fetch.
        mDownloadFileList = ApplicationConfig.localResList.Compare(mResList);

        mTotalDownLoadSize = 0;
        mDownLoadSize = 0;

        mDownloadSpeed = 0;
        mDownloadLastSize = 0;

        mTotalFileCount = mDownloadFileList.Count;
        mDownloadedFileCount = 0;


        // Drops the lua bundle for the other architecture. After RemoveAt, the --i keeps the index
        // on the element that shifted into place. For example, with [a, lua64.ab, b] on 32-bit,
        // i=1 is removed, then i goes back to 0 and then forward to 1, which is b. Only the kept
        // items add to the total size.
        for (int i=0; i<mDownloadFileList.Count; i++)
        {
            if (mDownloadFileList[i].path == "lua64.ab" && GameContext.Is64Bit() == false)
            {
                mDownloadFileList.RemoveAt(i);
                --i;
            }
            else if (mDownloadFileList[i].path == "lua32.ab" && GameContext.Is64Bit() == true)
            {
                mDownloadFileList.RemoveAt(i);
                --i;
            }
            else
            {
                mTotalDownLoadSize += mDownloadFileList[i].size;
            }
        }

        mTotalFileCount = mDownloadFileList.Count;
        StartCoroutine(DownloadResItems());
    }
    
    /// <summary>
    /// 判断指定的文件是否在下载列表里
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public bool IsDownloading(string filePath)
    {
        if (mDownloadFileList != null)
        {
            foreach (ResItem item in mDownloadFileList)
            {
                if (item.path == filePath)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void Update()
    {
        if (state == GameUpdaterState.DownloadResItems)
        {
            float timeDelta = Time.realtimeSinceStartup - mDownloadSpeedStartTime;
            // Takes a sample once at least a second has passed, or on any frame while the speed is
            // still 0, so a first reading appears quickly. For example, 512,000 more bytes in 1.0
            // s gives 512,000 / 1,024 = 500 kb/s.
            if (timeDelta >= 1 || (mDownloadSpeed == 0 && timeDelta > 0))
            {
                float currSize = mDownLoadSize + mCurrentDownLoadFileSize;
                // Clamped at 0 because the byte total can drop, for example when a new file resets
                // the partial size.
                float deltaSize = Mathf.Max(currSize - mDownloadLastSize, 0);
                float speed = deltaSize / timeDelta;
                mDownloadSpeed = speed / 1024.0f; // kb/s
                mDownloadSpeedStartTime = Time.realtimeSinceStartup;
                mDownloadLastSize = currSize;
            }
        }
    }

    /// <summary>
    /// Fetches the files strictly in sequence. For each file it waits until that file is done or
    /// cancel is set, then waits while paused, and stops the loop on cancel.
    /// </summary>
    public IEnumerator DownloadResItems()
    {
        for (int i = 0; i < mDownloadFileList.Count; i++)
        {
            ResItem resItem = mDownloadFileList[i];
            mCurrentDownLoadFileSize = 0;

            float fileByteSize = resItem.size;
            bool isTheFileUpdated = false;

            // Cancel is cleared at the start of each file, so an outside cancel takes effect only
            // if set while a file is in progress or paused.
            mDownloadCancel = false;
            UIAlert.CloseHandler onUpdateOneRes = null;
            // This is also the close handler of the version-mismatch alert. With mNotMatchVersion
            // set, OK quits the application, and the other button sets the state to Init and
            // cancels.
            onUpdateOneRes = (flag, args, isOn) =>
            {
                if (flag == UIAlert.OK)
                {
                    if (mNotMatchVersion)
                    {
                        Application.Quit();
                        return;
                    }
                    mState = GameUpdaterState.DownloadResItems;
                    StartCoroutine(UpdateFileByHttpRequest(resItem.path, (content) =>
                    {
                        isTheFileUpdated = true;
                        mDownloadedFileCount++;
                        mCurrentDownLoadFileSize = 0;
                        // Adds the listed size rather than the written length, so the finished
                        // total matches mTotalDownLoadSize.
                        mDownLoadSize += fileByteSize;
                        float writeSize = content.Length;
                        // Marks the file as present in the local list. A size mismatch is only
                        // logged.
                        ApplicationConfig.AddLocalItem(resItem);

                        if (fileByteSize != writeSize)
                        {
                            BaseLogger.Warning("DownloadFile Size Not Consistent ({0}({1}/{2})", resItem.path, writeSize, fileByteSize);
                        }
                    }, () =>
                    {
                        mState = GameUpdaterState.Failure;
                        // If an entry for this path is still in the local list, it is removed and
                        // the list is saved, so a later run fetches the file again.
                        if (ApplicationConfig.localResList.GetItem(resItem.path) != null)
                        {
                            ApplicationConfig.localResList.RemoveItem(resItem.path);
                            ApplicationConfig.WriteLocalResList();
                        }

                        // 下载失败，判断是否需要更新版本
                        CheckGameVersion();

                        string error = mNotMatchVersion ? "资源下载失败，检测到当前游戏版本过低是否重启?" : "游戏扩展资源下载失败，请检查网络并重试";
                        if (mNotMatchVersion)
                        {
                            UIAlert.Alert(error, "提示", UIAlert.OK | UIAlert.CANCEL, onUpdateOneRes, mNotMatchVersion ? "确定" : "重试", "取消", null);
                            return;
                        }
                        // Without a version mismatch, the failure ends the loop, keeps the Failure
                        // state and reports through OnError.
                        mDownloadCancel = true;
                        OnError(error);
                    },
                    (progress) =>
                    {
                        // Progress is a 0–1 fraction. For example, 0.25 of a 4,000-byte file gives
                        // 1,000.
                        mCurrentDownLoadFileSize = fileByteSize * progress;
                    }));
                }
                else
                {
                    mState = GameUpdaterState.Init;
                    mDownloadCancel = true;
                }
            };
            onUpdateOneRes(UIAlert.OK, null, false);

            while (!isTheFileUpdated)
            {
                if (mDownloadCancel)
                {
                    break;
                }
                yield return null;
            }
            while (mDownloadPause && !mDownloadCancel)
            {
                yield return null;
            }

            if (mDownloadCancel)
            {
                GLogger.Error("下载失败时，取消下载");
                // Failure stays as it is. Any other cancel resets the state to Init so that
                // BeginDownload can run again.
                if (mState != GameUpdaterState.Failure)
                    mState = GameUpdaterState.Init;
                break;
            }
        }

        // The completion callback runs only when every file was fetched without cancel.
        if (!mDownloadCancel)
        {
            OnDownLoadComplete();
        }
    }

    protected virtual void OnDownLoadComplete()
    {
        // Stores the server list's resNum and resVersion in the local list before the Complete
        // state and the callback.
        ApplicationConfig.UpdateLocalResList(mResList.resNum, mResList.resVersion);

        mState = GameUpdaterState.Complete;
        if (Func_DownloadComplete != null)
            Func_DownloadComplete();
    }

    /// <summary>
    /// Downloads through SimpleDownloader, checks the MD5 against mResList, and on a match writes
    /// asynchronously through CreateBinFileAsync. It waits while the state is Download or Writing,
    /// and WriteFileFinished sets Finished. A write error captured in mAsyncError is reported, but
    /// the success callback still gets the content.
    /// </summary>
    public IEnumerator UpdateFile(string filePath, Action<byte[]> onDownloaded, Action onDownloadFailed, Action<float> onDownloadProgress)
    {
        mAsyncWriteState = AsyncWriteFileState.Download;
        mAsyncError = string.Empty;

        byte[] fileContent = null;

        string url = ApplicationConfig.cdnResPatchUrl + "/" + filePath;
        // The URL is passed through AssetBundleManager.ModifyUrl together with the file's version
        // from mResList.
        url = AssetBundleManager.ModifyUrl(url, mResList.GetVersion(filePath));

        yield return BaseCoroutineHelper.Instance.StartCoroutine(SimpleDownloader.DownloadFile(url, false, (downOK, www) =>
        {
            if (downOK)
            {
                byte[] bytes = www.bytes;
                fileContent = bytes;

                string newMd5 = Engine.MD5Hash.Get(bytes);

                ResItem item = mResList.GetItem(filePath);
                if (item.md5 == newMd5)
                {
                    mAsyncWriteState = AsyncWriteFileState.Writing;
                    if (CreateBinFileAsync(ApplicationConfig.cacheRootPath + "/" + filePath, bytes) == false)
                    {
                        mAsyncWriteState = AsyncWriteFileState.Failure;
                        UpdateAPMSender.Send(1504, "本地写入失败 " + www.url);
                        BaseLogger.Error("GameExtResUpdater : CreateBinFile Failed ({0}", www.url);
                    }
                }
                else
                {
                    string MD5New = "null" ;
                    string md5Old = "null";
                    if (newMd5 != null)
                    {
                        MD5New = newMd5.ToString();
                    }
                    if (item != null)
                    {
                        md5Old = item.md5.ToString();
                    }
                    mAsyncWriteState = AsyncWriteFileState.Failure;
                    UpdateAPMSender.Send(1505, "md5版本不正确 " + www.url + " " + MD5New + " " + md5Old);
                    BaseLogger.Error("GameExtResUpdater : Download File MD5 Not Pass ({0}({1}/{2}))", www.url, newMd5, md5Old);
                }
            }
            else
            {
                UpdateAPMSender.Send(1503, "下载失败 " + www.url);
                mAsyncWriteState = AsyncWriteFileState.Failure;
                BaseLogger.Error("GameExtResUpdater : Download Failed ({0})", www.url);
            }
        },

        (progress) =>
        {
            if (onDownloadProgress != null)
                onDownloadProgress(progress);
        }));

        // A failed MD5 check, a failed write start or a failed download sets Failure. This ends
        // the wait and takes the failure branch.
        while (mAsyncWriteState == AsyncWriteFileState.Download || mAsyncWriteState == AsyncWriteFileState.Writing)
            yield return null;

        if (mAsyncWriteState == AsyncWriteFileState.Failure)
        {
            if (onDownloadFailed != null)
                onDownloadFailed();
        }
        else
        {
            if (!string.IsNullOrEmpty(mAsyncError))
            {
                UpdateAPMSender.Send(1506, "异步本地写入失败 " + mAsyncError);
                GLogger.Error(mAsyncError);
            }

            if (onDownloaded != null)
                onDownloaded(fileContent);
        }

        yield return true;

    }

    /// <summary>
    /// Fetches through Downloader.SingleDownload, which is given the URL and the cache path. An MD5
    /// match on the received bytes sets Finished. Any other outcome fills in the APM code and
    /// messages, which are sent after the wait.
    /// </summary>
    public IEnumerator UpdateFileByHttpRequest(string filePath, Action<byte[]> onDownloaded, Action onDownloadFailed, Action<float> onDownloadProgress)
    {
        diskFull = false;
        mAsyncWriteState = AsyncWriteFileState.Download;
        int APMCode = 0;
        string APMError = string.Empty;
        string ErrorText = string.Empty;

        string url = ApplicationConfig.cdnResPatchUrl + "/" + filePath;
        url = AssetBundleManager.ModifyUrl(url, mResList.GetVersion(filePath));

        // Drops the local entry before the fetch, so a fetch that is interrupted or fails leaves
        // the file marked as absent.
        ApplicationConfig.localResList.RemoveItem(filePath);

        var downInfo = new Downloader.DownloadUnit(url, ApplicationConfig.cacheRootPath + "/" + filePath);
        Downloader.SingleDownload(downInfo, (downOK, downUnit) => {
            if (downOK)
            {
                string newMd5 = Engine.MD5Hash.Get(downUnit.bytes);
                ResItem item = mResList.GetItem(filePath);
                if (item.md5 == newMd5)
                {
                    mAsyncWriteState = AsyncWriteFileState.Finished;
                }
                else
                {

                    string MD5New = "null";
                    string md5Old = "null";
                    if (newMd5 != null)
                    {
                        MD5New = newMd5.ToString();
                    }
                    if (item != null)
                    {
                        md5Old = item.md5.ToString();
                    }
                    APMCode = 1505;

                    string responseHeader = "响应头：";  // 在日志中发现有的响应头里没有content-length，导致超时
                    if (downUnit.headers != null)
                    {
                        foreach (var it in downUnit.headers)
                        {
                            if (it != null)
                            {
                                responseHeader += (it.ToString());
                            }
                        }
                    }

                    APMError = "md5不正确 " + downUnit.url + " 当前：" + MD5New + " 目标:" + md5Old + " 目标资源ip地址为:"+ GameUtility.GetCdnIpAddress() + " " + responseHeader;
                    ErrorText = string.Format("GameExtResUpdater : HttpWebRequest Download File MD5 Not Pass ({0}({1}/{2}))", downUnit.url, newMd5, md5Old);
                    mAsyncWriteState = AsyncWriteFileState.Failure;
                    
                }
            }
            else
            {
                APMCode = 1503;
                APMError = "下载失败 " + downUnit.url + "\n " + downInfo.downError;
                ErrorText = string.Format("GameExtResUpdater : HttpWebRequest Download Failed ({0})", downUnit.url);
                mAsyncWriteState = AsyncWriteFileState.Failure;
            }
        },
        (curSize, totalSize) => {
            if (onDownloadProgress != null)
            {
                // Turns byte counts into a fraction, for example 256 / 1024 = 0.25.
                onDownloadProgress((float)curSize / totalSize);
            }
        });       
			
        while (mAsyncWriteState == AsyncWriteFileState.Download)
            yield return null;

        if (mAsyncWriteState == AsyncWriteFileState.Failure)
        {
            UpdateAPMSender.Send(APMCode, APMError);
            BaseLogger.Error(ErrorText);
            if (onDownloadFailed != null)
            {
                onDownloadFailed();
            }

        }
        else
        {
            // mAsyncError is written only by WriteFileFinished and cleared only by UpdateFile. Any
            // message found here is reported as a failure, and a "Disk full" message also sets
            // diskFull.
            if (!string.IsNullOrEmpty(mAsyncError))
            {
                if (mAsyncError.Contains("Disk full"))
                {               
                    diskFull = true;
                }
                UpdateAPMSender.Send(1506, "异步本地写入失败 " + mAsyncError);
                GLogger.Error(mAsyncError);
                if (onDownloadFailed != null)
                {
                    onDownloadFailed();
                }
                yield break;
            }

            // The success callback gets the downloaded bytes only in the Finished state.
            if (onDownloaded != null && mAsyncWriteState == AsyncWriteFileState.Finished)
            {
                onDownloaded(downInfo.bytes);
            }


        }

        yield return true;
    }

    /// <summary>
    /// Shared by both fetch coroutines and by WriteFileFinished, which is why only one fetch may
    /// run at a time.
    /// </summary>
    protected AsyncWriteFileState mAsyncWriteState;
    protected string mAsyncError;

    public bool diskFull = false;

    /// <summary>
    /// Makes sure the folder exists and deletes any old file first, returning false if the delete
    /// fails. A true result means only that the async write has started. WriteFileFinished
    /// completes it, and the stream is passed to it as the callback state.
    /// </summary>
    public bool CreateBinFileAsync(string filePath, byte[] content)
    {
        AppTools.MakeSureDirExists(AppTools.GetFileDir(filePath));

        if (AppTools.IsExistFile(filePath))
        {
            if (!AppTools.DeleteFile(filePath))
            {
                return false;
            }
        }

        try
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
            System.IO.FileStream stream = fileInfo.Create();

            stream.BeginWrite(content, 0, content.Length, new AsyncCallback(WriteFileFinished), stream);
            return true;
        }
        catch (Exception e)
        {
            BaseLogger.Error("CreateBinFileAsync Failed, file: {0}({1})", filePath, e.Message);
            return false;
        }
    }

    /// <summary>
    /// Ends the write and disposes the stream. Any exception message is stored in mAsyncError. The
    /// finally block sets Finished even on error, so UpdateFile's wait ends and it then checks
    /// mAsyncError.
    /// </summary>
    private void WriteFileFinished(IAsyncResult result)
    {
        try
        {
            var stream = (System.IO.FileStream)result.AsyncState;
            if (stream != null)
            {
                using (stream)
                    stream.EndWrite(result);
            }
        }
        catch (Exception e)
        {
            mAsyncError = e.Message;
        }
        finally
        {
            mAsyncWriteState = AsyncWriteFileState.Finished;
        }
    }
}
