using UnityEngine;

#if UNITY_EDITOR
[UnityEditor.InitializeOnLoad]
#endif
public class RsMonoSingletonAutoRemover
{
    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // initialize

    static RsMonoSingletonAutoRemover ()
    {
        RsMonoSingleton.ExecuteAutoRemove( RsMonoSingleton.AutoRemove.ScriptReload );
    }
}
