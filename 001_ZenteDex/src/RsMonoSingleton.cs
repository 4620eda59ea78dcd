/*
 * Base class for persistent components whose mAutoRemoveType flags name the editor events on which
 * they should be destroyed. ExecuteAutoRemove finds every loaded instance and immediately destroys
 * the whole GameObject of each one whose flags include the requested event. The generic form first
 * limits this to T and its subclasses.
 */
using UnityEngine;
using System;

/// <summary>
/// Mono Singleton Class With Remove Control
/// </summary>
public class RsMonoSingleton : MonoBehaviour
{
    /// <summary>
    /// 선언부 Mono 밑에 [ System.NonSerialized ] [ HideInInspector ] 를 선언함으로 인스펙터 노출 X. 
    /// </summary>
    [ System.NonSerialized ]
    [ HideInInspector ]
    public  AutoRemove                      mAutoRemoveType;



    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // enums

    [Flags]
    public enum AutoRemove
    {
        None            = 0,
        /// <summary>
        /// Each value is a single bit, so the flags can be combined.
        /// </summary>
        InitEditor      = 1,
        ScriptReload    = 2,
        EditorToPlay    = 4,
        PlayToEditor    = 8
    }



    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // virtual

    public virtual bool Init () { return false; }



    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // func

    public bool IsAutoRemove ( AutoRemove removeType )
    {
        // True only when every bit of removeType is set; e.g. flags ScriptReload|PlayToEditor (10)
        // match ScriptReload (2) but not ScriptReload|EditorToPlay (6), and None always matches.
        return ( ( mAutoRemoveType & removeType ) == removeType ) ? true : false;
    }

    public static void ExecuteAutoRemove ( AutoRemove removeType )
    {
        RsMonoSingleton[] singletons = FindObjectsOfType< RsMonoSingleton >();
        for ( int i = 0; i < singletons.Length; ++i )
        {
            if ( singletons[i].IsAutoRemove( removeType ) )
            {
                // Destroying the GameObject also removes every other component on it.
                DestroyImmediate( singletons[i].gameObject );
            }
        }
    }

    public static void ExecuteAutoRemove< T > ( AutoRemove removeType ) where T : RsMonoSingleton
    {
        RsMonoSingleton[] singletons = FindObjectsOfType< RsMonoSingleton >();
        for ( int i = 0; i < singletons.Length; ++i )
        {
            if ( typeof( T ).IsAssignableFrom(singletons[i].GetType()) )
            {
                if ( singletons[ i ].IsAutoRemove( removeType ) )
                {
                    DestroyImmediate( singletons[ i ].gameObject );
                }
            }
        }
    }
}
