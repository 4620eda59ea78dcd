/*
 * Holds one tutorial's steps keyed by step id and converts them to a string and back. Save
 * serializes each step to JSON, wraps it with its TutorialType, and stores the list as
 * tutorialJsonString. Load reverses this: it uses each type name to find the step class and adds
 * the resulting steps to the dictionary.
 */
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using UnityEngine;


public class RsTutorialData : MonoBehaviour
{
    public int baseTutorialID;
    public int tutorialID;

    /// <summary>
    /// Sorted by step id, so Save writes steps in ascending id order.
    /// </summary>
    public SortedDictionary<int, RsTask_TutorialStep> TutorialStepDic = new SortedDictionary<int, RsTask_TutorialStep>();

    [HideInInspector]
    public string tutorialJsonString = string.Empty;

    //--------------------------------------------------------------------------
    public void Save()
    {
        List<TutorialJsonData> JsonList = new List<TutorialJsonData>();

        foreach (RsTask_TutorialStep step in TutorialStepDic.Values)
        {
            string JsonStr = RsNetFunction.ToJson(step);

            RsDebug.Log(eRsDebug.ByTed, "{0} : {1}", step.TutorialStepId, JsonStr);

            // TutorialType is stored as classtype; Load can restore a step only if its classtype
            // is a key of TutorialTaskClassNameDic.
            JsonList.Add(new TutorialJsonData(step.TutorialType, JsonStr));
        }

        tutorialJsonString = RsNetFunction.ToJson(JsonList);
    }

    //--------------------------------------------------------------------------
    public void Load()
    {
        if (!String.IsNullOrEmpty(tutorialJsonString))
        {
            List<TutorialJsonData> JsonList = RsNetFunction.ToObject<List<TutorialJsonData>>(tutorialJsonString);

            for (int i = 0; i < JsonList.Count; i++)
            {
                string str = JsonList[i].classtype;

                RsTaskAssemInfo assemInfo = new RsTaskAssemInfo();

                if (RsTaskUtils.TutorialTaskClassNameDic.TryGetValue(str, out assemInfo))
                {
                    var type = assemInfo.TaskType;

                    RsTask_TutorialStep step = LitJson.JsonMapper.ToObject(JsonList[i].JsonString, type) as RsTask_TutorialStep;
                    // If a step id is already in the dictionary, the existing step is kept and
                    // later duplicates are dropped.
                    if (!TutorialStepDic.ContainsKey(step.TutorialStepId))
                    {
                        TutorialStepDic.Add(step.TutorialStepId, step);
                    }
                }
            }
        }
    }

    //--------------------------------------------------------------------------
    public bool IsUsedSavePoint(int spId, int stepId)
    {
        // Example: if steps 10 and 20 both need saving with save point 3, IsUsedSavePoint(3, 10)
        // is true because of step 20; if only step 10 uses that save point, the result is false.
        foreach (RsTask_TutorialStep step in TutorialStepDic.Values)
        {
            if (step.NeedSave && step.SavePointId == spId && step.TutorialStepId != stepId)
                return true;
        }

        return false;
    }
}

//------------------------------------------------------------------------------
public class TutorialJsonData
{
    public string classtype = string.Empty;
    public string JsonString = string.Empty;

    //--------------------------------------------------------------------------
    public TutorialJsonData()
    {
    }

    //--------------------------------------------------------------------------
    public TutorialJsonData(string type, string str)
    {
        classtype = type;
        JsonString = str;
    }
}
