namespace ZenteDex.GameData
{
	/// <summary>
	/// The text language the data tables answer in.
	/// </summary>
	public class RsLanguage
	{
		public enum eDefine
		{
			_Kor,
			_Eng,
			_Jpn,
			Kor = _Kor,
			Eng = _Eng,
		}

		public static eDefine CurrentLanguage = eDefine._Eng;
	}
}
