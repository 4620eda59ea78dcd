/*
 * Waits until the shared RsUIWindow.mUICompleteBatchingNumber reaches the number given at
 * construction, then one frame more. Its amount is 100 instead of the default 1000.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex;

public class RsTask_CheckUIBatchingNumber : RsTask_Base
{
    private long CheckBatchingNumber = -1;

    public RsTask_CheckUIBatchingNumber(long batchingNumber)
    {
        m_MyTaskAmount = 100;
        CheckBatchingNumber = batchingNumber;
    }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        while (CheckBatchingNumber > RsUIWindow.mUICompleteBatchingNumber)
           yield return null;
        
        yield return null; // 1frame 지연
    }

    public override string DebugString()
    {
        return string.Format("RsTask_CheckUIBatchingNumber [ number = {0} ]", CheckBatchingNumber);
    }
}
