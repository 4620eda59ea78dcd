/*
 * Switches a renderer's materials to shader variants whose names end in " N", where N is the
 * number of active NGUI clip areas (0 to 2). Before each render it writes each active area's
 * center, inverse half-size, softness and rotation into the _ClipRange and _ClipArgs properties.
 * FindMaterial makes a variant once per source material and count and stores it in the static
 * MatInfoDic with a link back, so going back to the old count returns the original. OnDestroy
 * clears those entries and destroys the generated copies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class RsRendererClippingByNGUI : MonoBehaviour
{
    /// <summary>
    /// Clip Area 개수
    /// </summary>
    public const int MaxClippingCount = 2;

    /// <summary>
    /// Material 객체별 정보를 저장한다.
    /// </summary>
    public static Dictionary<int, Dictionary<int, RsClipping_MatInfo>> MatInfoDic = new Dictionary<int, Dictionary<int, RsClipping_MatInfo>>();

    public UIRect FirstRect;     // Clip Area
    public UIRect SecondRect;    // Clip Area

    /// <summary>
    /// Used only for a widget rect; for a UIPanel, SetClipping takes the panel's own clipSoftness
    /// instead.
    /// </summary>
    [RsDisplayAttribute("FirstRect", typeof(UIPanel), false)]
    public Vector2 FirstSoftness = new Vector2(0f, 0f);
    [RsDisplayAttribute("SecondRect", typeof(UIPanel), false)]
    public Vector2 SecondSoftness = new Vector2(0f, 0f);

    /// <summary>
    /// 지정된 렌더러 객체
    /// </summary>
    Renderer MyRenderer;

    // 클리핑 셰이더 사용 변수 이름
    static int[] ClipRange = null;
    static int[] ClipArgs = null;
    static string strClipRangeTag = "_ClipRange";
    static string strClipArgsTag = "_ClipArgs";

    static Dictionary<Shader, bool> ClippingShaderDic = new Dictionary<Shader, bool>();


    /// <summary>
    /// 클리핑 개수
    /// </summary>
    public int ClipCount
    {
        // Counts FirstRect and SecondRect when IsClippingRect accepts them, giving 0 to 2; a
        // disabled or inactive component reports 0. For example, a clipping panel plus a widget
        // gives 2.
        get
        {
            if (isActiveAndEnabled)
            {
                int _ret = 0;
                if (IsClippingRect(FirstRect))
                    _ret++;
                if (IsClippingRect(SecondRect))
                    _ret++;

                return _ret;
            }

            return 0;
        }
    }

    void Awake()
    {
        InitRenderer();
    }

    /// <summary>
    /// MyRenderer 객체를 초기화
    /// </summary>
    void InitRenderer()
    {
        // MyRenderer
        if (MyRenderer == null)
        {
            MyRenderer = GetComponent<Renderer>();
        }

        // ClipRange, ClipArgs
        if (ClipRange == null)
        {
            ClipRange = new int[] { Shader.PropertyToID(string.Format("{0}{1}", strClipRangeTag, 0)), Shader.PropertyToID(string.Format("{0}{1}", strClipRangeTag, 1)) };
        }
        if (ClipArgs == null)
        {
            ClipArgs = new int[] { Shader.PropertyToID(string.Format("{0}{1}", strClipArgsTag, 0)), Shader.PropertyToID(string.Format("{0}{1}", strClipArgsTag, 1)) };
        }        
    }

    void OnEnable()
    {
        UpdateMaterial();
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// The stack walks linked entries. Each material's entry is removed before its linked materials
    /// are pushed, so the two-way links between an original and its variant end the walk instead of
    /// looping. Only materials flagged DontSave, as MakeMaterial sets them, and not in the
    /// renderer's current list are destroyed.
    /// </summary>
    void OnDestroy()
    {
        // Removes the cache entries linked to this renderer's materials and releases the generated
        // copies it no longer uses.
        if (MyRenderer == null)
            return;
        Material[] _used = MyRenderer.sharedMaterials;
        Stack<Material> _pending = new Stack<Material>();
        foreach (var m in _used)
        {
            if (m != null)
                _pending.Push(m);
        }
        while (_pending.Count > 0)
        {
            Material _mat = _pending.Pop();
            Dictionary<int, RsClipping_MatInfo> _matInfo = null;
            if (MatInfoDic.TryGetValue(_mat.GetInstanceID(), out _matInfo) == false)
                continue;
            MatInfoDic.Remove(_mat.GetInstanceID());
            foreach (var _info in _matInfo.Values)
            {
                if (_info.clipMaterial != null)
                    _pending.Push(_info.clipMaterial);
            }
            if (_mat != null && (_mat.hideFlags & HideFlags.DontSave) != 0 && Array.IndexOf(_used, _mat) < 0)
            {
                if (Application.isPlaying)
                    Destroy(_mat);
                else
                    DestroyImmediate(_mat);
            }
        }
    }

    /// <summary>
    /// Shader 이름에 :: X  (X는 1~9) 을 파직. 숫자를 반환한다.
    /// </summary>
    /// <returns></returns>
    int GetShaderNameNumber(string shaderName)
    {
        if (shaderName.Length > 2 && shaderName[shaderName.Length - 2] == ' ')
        {
            int c = (int)shaderName[shaderName.Length - 1];
            if (c > 48 && c <= 57)
            {
                return c - 48;
            }
        }

        return 0;
    }

    /// <summary>
    /// Shader 이름에 :: X (X는 1~9) 을 제거
    /// </summary>
    /// <returns></returns>
    string RemoveShaderNameNumber(string shaderName)
    {
        if (shaderName.Length > 2 && shaderName[shaderName.Length - 2] == ' ')
        {
            int numindex = (int)shaderName[shaderName.Length - 1];
            if (numindex > 48 && numindex <= 57)
            {
                shaderName = shaderName.Substring(0, shaderName.Length - 2);
            }
        }

        // Hidden 이 앞에 존재하면 제거...
        if (shaderName.StartsWith("Hidden/"))
        {
            shaderName = shaderName.Substring(7);
        }

        return shaderName;
    }

    /// <summary>
    /// 오브젝트 마테리얼 갱신
    /// </summary>
    public void UpdateMaterial()
    {
        InitRenderer();
        int _clipCount = ClipCount;
        if (MyRenderer != null)
        {
            Material[] myMaterals = null;

            myMaterals = MyRenderer.materials;

            bool bNeedMaterialChange = false;
            for (int i = 0; i < myMaterals.Length; ++i)
            {
                if (MyRenderer.materials[i] != FindMaterial(myMaterals[i], _clipCount))
                {
                    // 마테리얼이 변경 되어야 한다
                    bNeedMaterialChange = true;
                }
            }

            if (bNeedMaterialChange)
            {
                Material[] _newMaterials = new Material[myMaterals.Length];
                for (int i = 0; i < myMaterals.Length; ++i)
                {
                    _newMaterials[i] = FindMaterial(myMaterals[i], _clipCount);
                }
                MyRenderer.materials = _newMaterials;
            }
        }
    }

    /// <summary>
    /// Works on the base name: the base shader must exist, and then for counts 1 and 2 it tries
    /// "Hidden/&lt;base&gt; N" before "&lt;base&gt; N". Variant N must have _ClipRangeK and
    /// _ClipArgsK for every K below N, so "Foo 2" needs both slot 0 and slot 1. A missing piece
    /// makes the result false, but the loop still checks the rest and logs each failure.
    /// </summary>
    bool CheckClippingShaderProperty(Shader shader)
    {
        if (shader == null)
            return false;

        bool _ret = false;
        if (ClippingShaderDic.TryGetValue(shader, out _ret) == false)
        {
            string _sName = RemoveShaderNameNumber(shader.name);

            List<Shader> shaderList = new List<Shader>();
            Shader _findShader = Shader.Find(_sName);
            if (_findShader == null)
            {
                ClippingShaderDic.Add(shader, false);
                RsDebug.LogWarning("RsRendererClippingByNGUI.CheckClippingShaderProperty :: shader find failed ! < {0} >", _sName);
                return false;
            }

            bool _bSuccess = true;
            // Only the base and the variants found under Hidden/ go into shaderList, so only these
            // get a cached result.
            shaderList.Add(_findShader);
            for (int index = 1; index <= RsRendererClippingByNGUI.MaxClippingCount; ++index)
            {
                string _s = string.Format("{0} {1}", _sName, index);
                _findShader = Shader.Find("Hidden/" + _s);
                if (_findShader == null)
                {
                    _findShader = Shader.Find(_s);
                }
                else
                {
                    shaderList.Add(_findShader);
                }

                if (_findShader == null)
                {
                    _bSuccess = false;
                    RsDebug.LogWarning("RsRendererClippingByNGUI.CheckClippingShaderProperty :: shader find failed ! < {0} >", _s);
                }
                else
                {
                    bool successProperty = true;
                    Material tempMaterial = new Material(_findShader);
                    if (ClipRange != null)
                    {
                        for (int inner_index = 0; inner_index < index; ++inner_index)
                        {
                            if (!tempMaterial.HasProperty(ClipRange[inner_index]))
                            {
                                successProperty = false;
                                RsDebug.LogWarning("RsRendererClippingByNGUI.CheckClippingShaderProperty :: property find failed ! < shader = {0}, property = {1}{2} >", _s, strClipRangeTag, inner_index);
                                break;
                            }
                        }
                    }
                    if (ClipArgs != null)
                    {
                        for (int inner_index = 0; inner_index < index; ++inner_index)
                        {
                            if (!tempMaterial.HasProperty(ClipArgs[inner_index]))
                            {
                                successProperty = false;
                                RsDebug.LogWarning("RsRendererClippingByNGUI.CheckClippingShaderProperty :: property find failed ! < shader = {0}, property = {1}{2} >", _s, strClipArgsTag, inner_index);
                                break;
                            }
                        }
                    }

                    if (!successProperty)
                    {
                        _bSuccess = false;
                        continue;
                    }
                }
            }

            // Add
            foreach(var s in shaderList)            
            {
                // A shader that is already cached keeps its earlier result, and only a warning is
                // logged.
                if (ClippingShaderDic.ContainsKey(s))
                {
                    RsDebug.LogWarning("RsRendererClippingByNGUI.CheckClippingShaderProperty :: add Shader < {0} >", s);
                }
                else
                {
                    ClippingShaderDic.Add(s, _bSuccess);
                }
            }
            
            return _bSuccess;
        }

        return _ret;
    }

    /// <summary>
    /// 클리핑이 적용된 mateiral객체를 반환한다.
    /// </summary>
    /// <param name="current"></param>
    /// <param name="newClipCount"></param>
    /// <returns></returns>
    public Material FindMaterial(Material current, int newClipCount)
    {
        if (current == null) return null;

        if (CheckClippingShaderProperty(current.shader) == false)
            return current;

        int _currentClipCount = GetShaderNameNumber(current.shader.name);
        if (_currentClipCount > RsRendererClippingByNGUI.MaxClippingCount)
        {
            // 클리핑 Shader 사용하지 않는 Shader 일때 
            return current;
        }

        if (newClipCount > RsRendererClippingByNGUI.MaxClippingCount)
            newClipCount = RsRendererClippingByNGUI.MaxClippingCount;

        if (_currentClipCount == newClipCount)
        {
            return current;
        }

        Dictionary<int, RsClipping_MatInfo> _matInfo = null;
        RsClipping_MatInfo _info = null;
        if (MatInfoDic.TryGetValue(current.GetInstanceID(), out _matInfo) == false)
        {
            _matInfo = new Dictionary<int, RsClipping_MatInfo>();
            MatInfoDic.Add(current.GetInstanceID(), _matInfo);
        }
        if (_matInfo.TryGetValue(newClipCount, out _info) == false)
        {
            Material _mat = MakeMaterial(current, newClipCount);
            if (_mat != null)
            {
                _info = new RsClipping_MatInfo();
                _info.clipCount = newClipCount;
                _info.clipMaterial = _mat;
                _matInfo.Add(_info.clipCount, _info);
            }
        }

        Material _clippingMaterial = _info != null ? _info.clipMaterial : null;

        if (_clippingMaterial != null)
        {
            Dictionary<int, RsClipping_MatInfo> _matInfoClip = null;
            RsClipping_MatInfo _infoClip = null;
            if (MatInfoDic.TryGetValue(_clippingMaterial.GetInstanceID(), out _matInfoClip) == false)
            {
                _matInfoClip = new Dictionary<int, RsClipping_MatInfo>();
                MatInfoDic.Add(_clippingMaterial.GetInstanceID(), _matInfoClip);
            }
            if (_matInfoClip.TryGetValue(_currentClipCount, out _infoClip) == false)
            {
                _infoClip = new RsClipping_MatInfo();
                _infoClip.clipCount = _currentClipCount;
                _infoClip.clipMaterial = current;
                _matInfoClip.Add(_infoClip.clipCount, _infoClip);
            }

            return _clippingMaterial;
        }

        return current;
    }

    /// <summary>
    /// Clipping 된 마테리얼 객체를 생성한다.
    /// </summary>
    /// <param name="current"></param>
    /// <param name="clipCount"></param>
    /// <returns></returns>
    Material MakeMaterial(Material current, int clipCount)
    {
        string _newShaderName = "ZenteDex/tk2d/BlendVertexColor_Mask";
        _newShaderName = RemoveShaderNameNumber(current.shader.name);

        string _s = current.name;
        _s = RemoveShaderNameNumber(_s);

        if (clipCount > 0)
        {
            _newShaderName = string.Format("{0} {1}", _newShaderName, clipCount);

            _s = string.Format("{0} {1}", _s, clipCount);
        }

        Shader _shader = Shader.Find(string.Format("Hidden/{0}", _newShaderName));
        if (_shader == null)
            _shader = Shader.Find(_newShaderName);

        if (_shader != null)
        {
            Material _mat = new Material(current);
            _mat.name = _s;
            // DontSave keeps the copy out of saved scenes and marks it as generated for OnDestroy.
            _mat.hideFlags = HideFlags.DontSave | HideFlags.HideInInspector;
            _mat.CopyPropertiesFromMaterial(current);
            string[] myKeywords = current.shaderKeywords;
            foreach (var myKeyword in myKeywords)
            {
                _mat.EnableKeyword(myKeyword);
            }
            _mat.shader = _shader;

            return _mat;
        }

        return null;
    }

    /// <summary>
    /// UIPanel 클리핑 사용 여부 확인
    /// </summary>
    /// <param name="rect"></param>
    /// <returns></returns>
    bool IsClippingRect(UIRect rect)
    {
        if (rect == null)
            return false;

        UIPanel _panel = rect as UIPanel;
        if (_panel != null)
        {
            if (_panel.clipping == UIDrawCall.Clipping.None)    // 클리핑 사용하지 않으면 사용안함.
            {
                return false;
            }
            else
                return true;
        }
        else
        {
            UIWidget _widget = rect as UIWidget;
            if (_widget != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Application.isEditor is also true in play mode inside the editor, so there the materials
    /// follow clip changes every frame.
    /// </summary>
    void Update()
    {
        if (Application.isEditor)
        {
            UpdateMaterial();
        }
    }

    /// <summary>
    /// index restarts at 0 for each material, so the first active area fills slot 0 and the second
    /// fills slot 1, and a rect that SetClipping skips uses no slot. For example, FirstRect null
    /// and SecondRect a widget writes slot 0, which matches the " 1" variant chosen for ClipCount
    /// 1.
    /// </summary>
    void OnWillRenderObject()
    {
        if (MyRenderer != null)
        {
            Material[] mats = MyRenderer.materials;

            for (int i = 0; i < mats.Length; ++i)
            {
                int index = 0;
                SetClipping(ref index, mats[i], FirstRect, FirstSoftness);
                SetClipping(ref index, mats[i], SecondRect, SecondSoftness);
            }
        }
    }

    /// <summary>
    /// Writes one clip area into slot index and advances it. It returns without using a slot for a
    /// null material, a non-clipping panel, or a rect that is neither a panel nor a widget.
    /// </summary>
    void SetClipping(ref int index, Material material, UIRect rect, Vector2 soft)
    {
        if (material == null) return;

        float width = 1000f;
        float height = 1000f;
        UIPanel _panel = rect as UIPanel;
        if (_panel != null)
        {
            if (_panel.clipping == UIDrawCall.Clipping.None)    // 클리핑 사용하지 않으면 사용안함.
            {
                return;
            }
            else
            {
                // clipRange
                width = _panel.drawCallClipRange.z;
                height = _panel.drawCallClipRange.w;
                soft = _panel.clipSoftness;
            }
        }
        else
        {
            UIWidget _widget = rect as UIWidget;
            if (_widget != null)
            {
                width = _widget.width;
                height = _widget.height;
            }
            else
            {
                return;
            }
        }

        Vector4 v;

        {
            float p = rect.transform.eulerAngles.z;
            Vector3[] correctCorners = rect.worldCorners;

            // NGUI lists world corners as bottom-left, top-left, top-right, bottom-right, so
            // corners 0 and 2 are opposite and their midpoint is the center. Halving the 0→3 and
            // 0→1 edges gives the half-extents. For example, corners from (0,0) to (200,100) are
            // stored as (100, 50, 0.01, 0.02).
            v.x = (correctCorners[0].x + correctCorners[2].x) * 0.5f;
            v.y = (correctCorners[0].y + correctCorners[2].y) * 0.5f;
            v.z = (correctCorners[3] - correctCorners[0]).magnitude * 0.5f;
            v.w = (correctCorners[1] - correctCorners[0]).magnitude * 0.5f;

            // Turns the z angle from degrees into radians and negates it before its sine and
            // cosine are stored.
            p *= -0.017453292f;
            Vector2 k2 = new Vector2(1000f, 1000f);
            // The softness factor is size over softness on each axis, or 1000 when softness is 0;
            // width 200 with soft.x 10 gives 20.
            if (soft.x > 0f)
            {
                k2.x = width / soft.x;
            }
            if (soft.y > 0f)
            {
                k2.y = height / soft.y;
            }
            if (index < ClipRange.Length)
            {
                material.SetVector(ClipRange[index], new Vector4(v.x, v.y, 1f / v.z, 1f / v.w));
                material.SetVector(ClipArgs[index], new Vector4(k2.x, k2.y, Mathf.Sin(p), Mathf.Cos(p)));
                index++;
            }
        }
    }
}

/// <summary>
/// One MatInfoDic entry: the material to use when clipCount clip areas are active.
/// </summary>
public class RsClipping_MatInfo
{
    public int clipCount;
    public Material clipMaterial;
}
