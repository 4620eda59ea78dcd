/*
 * Class attribute, allowed more than once per class, that records a Context type as Target along
 * with an IsOnlyChildLink flag. A type not derived from EZData.Context is logged as an error but
 * is still stored as Target.
 */
using System;
using UnityEngine;
using EZData;

/// <summary>
/// 특정한 Attribute를 선언할 수 있다.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ContextLinkAttribute : System.Attribute
{
    /// <summary>
    /// Equivalent to the two-argument form with onlyChildLink false.
    /// </summary>
    public ContextLinkAttribute(Type type)
    {
        if (typeof(EZData.Context).IsAssignableFrom(type) == false)
        {
            RsDebug.LogError("ContextLinkAttribute() Error!!! {0} is not assignableFrom EZData.Context !!!", type.ToString());
        }

        Target = type;
        IsOnlyChildLink = false;
    }

    public ContextLinkAttribute(Type type, bool onlyChildLink)
    {
        if (typeof(EZData.Context).IsAssignableFrom(type) == false)
        {
            RsDebug.LogError("ContextLinkAttribute() Error!!! {0} is not assignableFrom EZData.Context !!!", type.ToString());
        }

        Target = type;
        IsOnlyChildLink = onlyChildLink;
    }

    public System.Type Target { get; private set; }
    public bool IsOnlyChildLink { get; private set; }
}
