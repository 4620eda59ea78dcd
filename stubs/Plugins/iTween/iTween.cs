// Replaces iTween as the game calls it: MoveTo moves a GameObject to a position over time (linear;
// the ease type is not applied), sending its onUpdate/onComplete messages to that object; a new move
// replaces the one running on the same object; Stop ends every running move where it is.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    static List<iTween> running = new List<iTween>();

    Vector3 from, to;
    float time, elapsed;
    string onUpdate, onComplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            old.Remove();
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = (Vector3)args["position"];
        tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.onUpdate = args["onUpdate"] as string;
        tween.onComplete = args["onComplete"] as string;
        running.Add(tween);
    }

    public static void Stop()
    {
        foreach (iTween tween in running.ToArray())
            tween.Remove();
    }

    void Remove()
    {
        running.Remove(this);
        Destroy(this);
    }

    void Update()
    {
        if (!running.Contains(this))
            return;
        elapsed += Time.deltaTime;
        float k = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
        transform.position = Vector3.Lerp(from, to, k);
        if (onUpdate != null)
            SendMessage(onUpdate, SendMessageOptions.DontRequireReceiver);
        if (k >= 1)
        {
            Remove();
            if (onComplete != null)
                SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
        }
    }
}
