/*
 * Holds the player's local game options, which are saved through XmlSerialization. Each bool
 * setting has a read-only EZData Property for binding, with a default of true, and a plain bool
 * wrapper marked XmlElement. The serializer reads and writes the wrapper, and bound views see the
 * same value through the Property. NPC_Visit_Time uses DateTime.MaxValue to mean that no visit has
 * been saved yet. CDGFInfo replaces it and stores it through SaveOption.
 */
using UnityEngine;
using EZData;
using System.Xml.Serialization;

namespace ZenteDex.GameContext
{
    //보이는 설정 값들이 들어가는 DB
public class CDGameOption : Context
{
    //프로쇼항목 중 BGM켜짐 상태 저장
    private readonly Property<bool> _sound_BGM_ONProperty = new Property<bool>(true);

    public Property<bool> Sound_BGM_ONProperty
    {
        get { return _sound_BGM_ONProperty; }
    }

    /// <summary>
    /// The bool wrappers are what gets serialized. Values read from the file go through SetValue,
    /// so bindings see the loaded state.
    /// </summary>
    [XmlElement]
    public bool Sound_BGM_ON
    {
        get { return Sound_BGM_ONProperty.GetValue(); }
        set { Sound_BGM_ONProperty.SetValue(value); }
    }

    //프로쇼항목 중 FX켜짐 상태 저장
    private readonly Property<bool> _sound_FX_ONProperty = new Property<bool>(true);

    public Property<bool> Sound_FX_ONProperty
    {
        get { return _sound_FX_ONProperty; }
    }

    [XmlElement]
    public bool Sound_FX_ON
    {
        get { return Sound_FX_ONProperty.GetValue(); }
        set { Sound_FX_ONProperty.SetValue(value); }
    }

    // Message Options
    //프로쇼항목 중 Alarm 상태 저장
    private readonly Property<bool> _push_Alarm_ONProperty = new Property<bool>(true);

    public Property<bool> Push_Alarm_ONProperty
    {
        get { return _push_Alarm_ONProperty; }
    }

    [XmlElement]
    public bool Push_Alarm_ON
    {
        get { return Push_Alarm_ONProperty.GetValue(); }
        set { Push_Alarm_ONProperty.SetValue(value); }
    }

    //psuh알람의 야간금지상태 저장
    private readonly Property<bool> _push_Night_ONProperty = new Property<bool>(true);

    public Property<bool> Push_Night_ONProperty
    {
        get { return _push_Night_ONProperty; }
    }

    [XmlElement]
    public bool Push_Night_ON
    {
        get { return Push_Night_ONProperty.GetValue(); }
        set { Push_Night_ONProperty.SetValue(value); }
    }

    //친구찾기에서 닉네임 보여지는 상태 저장
    private readonly Property<bool> _title_ShowProperty = new Property<bool>(true);

    public Property<bool> Title_ShowProperty
    {
        get { return _title_ShowProperty; }
    }

    [XmlElement]
    public bool Title_Show
    {
        get { return Title_ShowProperty.GetValue(); }
        set { Title_ShowProperty.SetValue(value); }
    }

    //로컬에 게임 서버의 타입을 저장하는 데이터
    [XmlElement]
    public bool IsLastServerNetwork = false;                                    //SocialServer -> false;  ValrinorServer -> true

    #region 퀘스트 떨림

    /// <summary>
    /// DateTime.MaxValue means not set yet. CDGFInfo.SetTimer replaces it with the current UTC time
    /// before working out the next NPC visit.
    /// </summary>
    [XmlElement]
    public System.DateTime NPC_Visit_Time = System.DateTime.MaxValue;

    #endregion



    [XmlElement]
    public string LastUserID = string.Empty;                                   //로그인 사용자 ID
}
}
