using System;

namespace ZenteDex.Network
{
    /// <summary>
    /// 게임이 쓰는 시계: 이 기기의 시계. MinValue/MaxValue는 '없음'/'끝 없음'을 나타내는 시각.
    /// </summary>
    public static class RsTimeSystem
    {
        public static DateTime UtcNow { get { return DateTime.UtcNow; } }

        public static DateTime Now { get { return DateTime.Now; } }

        public static DateTime MinValue { get { return DateTime.MinValue; } }

        public static DateTime MaxValue { get { return DateTime.MaxValue; } }
    }
}
