using UnityEngine;
using System.Collections;

/// <summary>
/// Plays named Spine animations, chaining to a next animation or back to stand.
/// </summary>
public class PlaySkletonAniFromName : MonoBehaviour
{
	public bool isLoopTrue { get; set; }
	public bool isLoopFalse { get; set; }

	public string hoorayAnimName { get; set; }
	public string runningAnimName { get; set; }
	public string running2AnimName { get; set; }
	public string smellingAnimName { get; set; }
	public string standAnimName { get; set; }
	public string totteringAnimName { get; set; }
	public string tottering2AnimName { get; set; }
	public string walkingAnimName { get; set; }

	//Use this for initialization

	void Init()
	{
		isLoopTrue = true;
		isLoopFalse = false;

		hoorayAnimName = "hooray";
		runningAnimName = "running";
		running2AnimName = "running2";
		smellingAnimName = "smelling";
		standAnimName = "stand01";
		totteringAnimName = "tottering";
		tottering2AnimName = "tottering2";
		walkingAnimName = "walk01";
	}


	private void Start()
	{
		Init();

		// The component is looked up in Start, so calls made before Start do nothing.
		MyskeletonAni = GetComponent<SkeletonAnimation>();
	}

	//Update is called once per frame
	private void Update()
	{
	}

	private SkeletonAnimation MyskeletonAni;

	public void setSkeletonAnim(string Animname, string NextAnimname)
	{ //다음 애니메이션이름, 만약 LoopTrue 같은 LOOP를 사용하지 않는다면 다음 애니메이션 이름을 넣음
		if (MyskeletonAni != null)
		{
			if (!string.IsNullOrEmpty(NextAnimname))
			{
				MyskeletonAni.loop = false;
				// The next animation starts 0.4 seconds before this one ends; FindAnimation
				// returns null for an unknown name.
				StartCoroutine(playNextAnim((MyskeletonAni.skeleton.data.FindAnimation(Animname).duration) - 0.4f, NextAnimname));
			}
			else
			{
				// With no next animation the current one loops.
				MyskeletonAni.loop = true;
			}
			MyskeletonAni.AnimationName = Animname;
		}
	}

	IEnumerator playNextAnim(float DelayTime, string Animname)
	{
		yield return new WaitForSeconds(DelayTime);
		setSkeletonAnim(Animname, null);
	}

	//이름만쓰면 하는일 끝. 끝나면 standAnimName 이 뜹니다.
	public void setSkeletonAnimReturnStand(string Animname, string NextAnimname)
	{ //다음 애니메이션이름, 만약 LoopTrue 같은 LOOP를 사용하지 않는다면 다음 애니메이션 이름을 넣음 null 하면 stand로 넘어감
		if (MyskeletonAni != null)
		{
			StartCoroutine(playNextAnimreturnStand(Animname, NextAnimname));
		}
	}
	IEnumerator playNextAnimreturnStand(string Animname, string NextAnimname)
	{
		// Runs only from the stand state, so an action already playing is not interrupted.
		if (MyskeletonAni.AnimationName == standAnimName)//가만히 있는 상태라면 즉
		{
			// Loop stays on for the wait so the motion does not stop before its duration ends.
			MyskeletonAni.loop = true;
			MyskeletonAni.AnimationName = Animname;

			//밑에 내용만이라면. 즉 하나만 모션을 하고(애니메이션 파일은 Loop사용하지 않았을 경우. false인경우.)그냥 stand상태로 넘어감
			yield return new WaitForSeconds(MyskeletonAni.skeleton.data.FindAnimation(Animname).duration);
			if (!string.IsNullOrEmpty(NextAnimname))
			{
				MyskeletonAni.loop = false;
				MyskeletonAni.AnimationName = NextAnimname;
				Debug.Log(MyskeletonAni.skeleton.data.FindAnimation(NextAnimname).duration);
				yield return new WaitForSeconds(MyskeletonAni.skeleton.data.FindAnimation(NextAnimname).duration);
			}
			//끝나면 stand나오도록하기.
			MyskeletonAni.loop = true;
			MyskeletonAni.AnimationName = standAnimName;
		}
		else
		{
			//상태가 변경되었으면 하지말아라.
		}
	}
}
