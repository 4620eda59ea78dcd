using System;

/// <summary>
/// 진행률 출력기. Output(0~1)을 자신이 맡은 구간으로 바꿔 전체 진행률(0~1)로 출력 함수에 넘긴다.
/// Split(begin, end, total)은 그중 begin/total ~ end/total 구간을 맡는 자식 출력기를 만든다.
/// </summary>
public class RsProgressPrint
{
    private Action<float> m_OutputFunc;
    private float m_Begin = 0f;
    private float m_Range = 1f;

    public RsProgressPrint(Action<float> outputFunc)
    {
        m_OutputFunc = outputFunc;
    }

    private RsProgressPrint(Action<float> outputFunc, float begin, float range)
    {
        m_OutputFunc = outputFunc;
        m_Begin = begin;
        m_Range = range;
    }

    public void Output(float progress)
    {
        if (m_OutputFunc != null)
            m_OutputFunc(m_Begin + m_Range * Math.Min(1f, Math.Max(0f, progress)));
    }

    public RsProgressPrint Split(float begin, float end, float total)
    {
        if (total <= 0f)
            return new RsProgressPrint(m_OutputFunc, m_Begin, 0f);

        return new RsProgressPrint(m_OutputFunc, m_Begin + m_Range * (begin / total), m_Range * ((end - begin) / total));
    }
}
