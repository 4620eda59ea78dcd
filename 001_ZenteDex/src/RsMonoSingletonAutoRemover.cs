using UnityEngine;

public class RsMonoSingletonAutoRemover
{
    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // initialize

    static RsMonoSingletonAutoRemover ()
    {
        RsMonoSingleton.ExecuteAutoRemove( RsMonoSingleton.AutoRemove.ScriptReload );
    }
}
