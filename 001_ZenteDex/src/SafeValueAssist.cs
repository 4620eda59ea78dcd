using System.Collections.Generic;

/// <summary>
/// 이름 붙은 잠금 객체들: 같은 종류의 데이터를 고치는 곳들이 lock(lockThis(종류))로 서로를 막는다.
/// </summary>
public static class SafeValueAssist
{
    public enum eLock
    {
        LocalDB,
    }

    private static readonly Dictionary<eLock, object> m_Locks = new Dictionary<eLock, object>();

    public static object lockThis(eLock kind)
    {
        lock (m_Locks)
        {
            object obj;
            if (!m_Locks.TryGetValue(kind, out obj))
            {
                obj = new object();
                m_Locks.Add(kind, obj);
            }
            return obj;
        }
    }
}
