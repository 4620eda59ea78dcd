namespace ZenteDex.Network
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using ZenteDex.GameData;

	[AttributeUsage(AttributeTargets.Class)]
	public class VersionAttribute : Attribute
	{
		public VersionAttribute(int version) { Version = version; }
		public VersionAttribute(int version, Type type)
		{
			Version = version;
			Target = type;
		}
		public int Version { get; private set; }
		public Type Target { get; private set; }

	}

	public class RsDBVersion
	{
		public int _version = 1;
		public RsDBVersion() { }
		/// <summary>
		/// 멤버의 이름이 같은 경우 값을 카피한다
		/// </summary>
		public void CopyFrom<T>(T src)
		{
			RsNetFunction.CopyTo(this, src);
		}
		/// <summary>
		/// custom attributes에서 버전을 가져 온다.
		/// </summary>
		public int GetVersion()
		{
			var atts = this.GetType().GetCustomAttributes(true);
			// Assumes the first custom attribute is VersionAttribute; any other attribute in that
			// position makes vAtt null and throws. This call includes inherited attributes, but
			// the static overloads below do not.
			var vAtt = atts[0] as VersionAttribute;
			return vAtt.Version;
		}

		/// <summary>
		/// custom attributes에서 버전을 가져 온다.
		/// </summary>
		public static int GetVersion(Type type)
		{
			var atts = type.GetCustomAttributes(false);
			var vAtt = atts[0] as VersionAttribute;
			return vAtt.Version;
		}

		/// <summary>
		/// custom attributes에서 magrate 대상 타입을 가져 온다.
		/// </summary>
		public static Type GetTarget(Type type)
		{
			var atts = type.GetCustomAttributes(false);
			var vAtt = atts[0] as VersionAttribute;
			return vAtt.Target;
		}
	}
}
