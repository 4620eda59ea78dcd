using System;

/// <summary>
/// 새 고유 키 발급기. 키는 이 기기 시계의 틱에서 만들고, 같은 틱이 다시 오면 1씩 올려서
/// 실행 중에 한 번 준 키는 다시 주지 않는다. owner/comment는 디버그 로그용.
/// </summary>
public class RsKeyGenerator
{
    private static readonly RsKeyGenerator m_Instance = new RsKeyGenerator();
    public static RsKeyGenerator Instance { get { return m_Instance; } }

    private readonly object m_Lock = new object();
    private long m_LastKey = 0;

    public long NewKey(string owner, string comment)
    {
        long key;
        lock (m_Lock)
        {
            key = DateTime.UtcNow.Ticks;
            if (key <= m_LastKey)
                key = m_LastKey + 1;
            m_LastKey = key;
        }

        RsDebug.Log(eRsDebug.Network, string.Format("RsKeyGenerator.NewKey [ owner = {0}, comment = {1}, key = {2} ]", owner, comment, key));
        return key;
    }
}
