/*
 * Drives the patch screen each frame from the shared RsPatcher instance, showing per-file and
 * overall download progress while a download runs.
 */
using UnityEngine;

public class RsUIPatcher : MonoBehaviour
{
    public UILabel laPatchInfo;
    public UILabel laDownFileName;
    public UIProgressBar CurProgress;
    public UIProgressBar TotalProgress;

    private RsPatcher Patch;    
    private float fTotalDownprogress;

	// Use this for initialization
    void Start()
    {
        Patch = RsPatcher.Instance;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Patch == null)
            return;
            
            
       // While a request is active, overall progress is completed files over total plus the
       // current file's share; for example, 2 of 4 done with progress 0.5 and fFilePercentage 4
       // gives 0.5 + 0.125 = 0.625. Without a request, it steps once per finished file.
       if(Patch.IsDownLoading()) 
       {
            if (Patch.www != null)
            {
                Patch.fCurDownprogress = Patch.www.progress;

                //퍼센테이지 계산
                fTotalDownprogress = (float)Patch.fDownCompleteCount / (float)Patch.nDownNeedFileCount + (Patch.fCurDownprogress / Patch.fFilePercentage);
                
            }   
            else
            {
                //파일당 100프로씩 늘어가게.
                fTotalDownprogress = (float)Patch.downSuccessCount / (float)Patch.nDownNeedFileCount;
            }

            
            // The count shows downSuccessCount + 1 as the file now in progress.
            laPatchInfo.text = string.Format("{0:F2}% ({1}/{2})",fTotalDownprogress*100f,Patch.downSuccessCount+1, Patch.nDownNeedFileCount);
            CurProgress.value = Patch.fCurDownprogress;
            TotalProgress.value = fTotalDownprogress;

            Debug.Log(string.Format ( "{0} , {1} ",Patch.fCurDownprogress.ToString(),fTotalDownprogress.ToString() ));
       }   
	}
}
