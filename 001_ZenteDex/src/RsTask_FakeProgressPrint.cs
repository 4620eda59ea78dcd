/*
 * Fills a progress bar over a fixed wall-clock time without doing real work. It reports elapsed
 * time over duration at random intervals of 0.5 to 2 seconds.
 */
using UnityEngine;
using System.Collections;

public class RsTask_FakeProgressPrint : RsTask_Base
{
	public RsTask_FakeProgressPrint(float duration, int amount)
	{
		m_duration = duration;
		// The clock starts at construction, not when the task runs, so time spent waiting in a
		// queue counts toward the duration.
		m_start = Time.realtimeSinceStartup;
		m_MyTaskAmount = amount;
	}

	public override IEnumerator _DoTask (RsProgressPrint print)
	{
		for( ; ; )
		{
			float spend = Time.realtimeSinceStartup - m_start;
			if( m_duration <= spend )
				break;

			if( null != print )
				print.Output( spend / m_duration );

			float remain = m_duration - spend;
			float wait = Mathf.Min( Random.Range( 0.5f, 2.0f ), remain );

			yield return new WaitForSeconds(wait);
		}

		yield return new WaitForEndOfFrame();
	}


	private float m_duration;
	private float m_start;
}
