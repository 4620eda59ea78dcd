using System;

namespace GalraLin.Common
{
	/// <summary>
	/// T needs a public parameterless constructor; the instance is created on first access to
	/// Instance.
	/// </summary>
	public class NZSingleton <T> where T : class, new()
	{		
		protected NZSingleton ()
		{
		}
		
		//	thread safe singleton pattern
		public static T Instance
		{
			get 
			{							
				return Nested.instance;
			}
		}
		
		//	exploit the CLR's lazy initialization semantics
		private class Nested
		{			
			//	required explicit static constructor to tell C# compiler not to mark type as beforefieldinit
			static Nested()
			{							
				Nested.instance = Activator.CreateInstance<T>();
			}
			
			internal static readonly T instance;
		}
	}
}
