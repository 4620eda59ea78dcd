/*
 * Holds two tasks that prepare asset bundles. RsTask_AssetbundleInit reads the build's load type:
 * Resources_Prefab needs nothing, Local_Bundle only initializes RsLoadAsset, and any other type
 * asks RsPatcher whether files must be downloaded. When files are needed it queues
 * RsTask_AssetbundlePatch through RsTask.Get.AddTaskAtNext. That task downloads, reports progress,
 * then initializes the bundles and finishes the patcher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ZenteDex;

public class RsTask_AssetbundleInit : RsTask_Base
{
    /// <summary>
    /// The child amount of 1000 keeps a progress range for the patch task this task may add.
    /// </summary>
    public RsTask_AssetbundleInit(int taskAmount)
    {
        m_MyTaskAmount = taskAmount;
        m_ChildTaskAmount = 1000;
    }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        var currentRsBuildInfo = RsLoadAsset.Instance.buildinfo;
        eAssetBuldleLoadType bundleLoadType = currentRsBuildInfo.CurrentAssetBundleLoadType;

        // resource registed
        if (bundleLoadType == eAssetBuldleLoadType.Resources_Prefab)
        {
            yield break;
        }

        if (bundleLoadType == eAssetBuldleLoadType.Local_Bundle)
        {
            // Asset Bundle Init
            yield return StartCoroutine(RsLoadAsset.Instance.Init());
       
            yield break;
        }

        // new patcher
        RsPatcher Patch = RsPatcher.Instance;
        yield return StartCoroutine(Patch.PatchCheck());

        // Patch 될 파일이 있는지 체크한다.
        if (Patch.DownLoadFileCount > 0)
        {
            // The patch task is queued only when the disk space check passes, with an amount of
            // 1000 per file to download.
            if (Patch.CheckDiskSpace())
            {
                // Patch 요청
                RsTask.Get.AddTaskAtNext(new RsTask_AssetbundlePatch(Patch, 1000 * Patch.DownLoadFileCount));
            }
        }
        else
        {
            // When nothing needs downloading, the reserved child amount is dropped and the bundles
            // are initialized here instead.
            m_ChildTaskAmount = 0;
            // Asset Bundle Init
            yield return StartCoroutine(RsLoadAsset.Instance.Init());
            Patch.Finish();
        }
    }
}

public class RsTask_AssetbundlePatch : RsTask_Base
{
    private RsPatcher Patch;

    public RsTask_AssetbundlePatch(RsPatcher patcher, int amount)
    {
        m_MyTaskAmount = amount;
        Patch = patcher;
    }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        if (Patch == null)
            yield break;

        Patch.PatchDownStart();

        float fTotalDownprogress = 0;

        while (Patch.IsDownLoading())
        {
            if (Patch.nDownNeedFileCount > 0)
            {
                if (Patch.www != null)
                {
                    Patch.fCurDownprogress = Patch.www.progress;
                    // Overall progress is the fraction of completed files plus the current
                    // download's progress divided by fFilePercentage. Without an active request it
                    // falls back to successful files over needed files.
                    fTotalDownprogress = (float)Patch.fDownCompleteCount / (float)Patch.nDownNeedFileCount + Patch.fCurDownprogress / Patch.fFilePercentage;

                }
                else
                {
                    fTotalDownprogress = (float)Patch.downSuccessCount / (float)Patch.nDownNeedFileCount;
                }
            }

            if (print != null)
                print.Output(fTotalDownprogress);

            yield return null;
        }

        // Asset Bundle Init
        yield return StartCoroutine(RsLoadAsset.Instance.Init());

        Patch.Finish();

        RsPlatformMgr.Get.Write_ActionLog(RsPlatformMgr.eActionLog.ResourcePath);
        if (print != null)
            print.Output(1f);
    }
}
